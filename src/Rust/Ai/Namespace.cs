// The namespace Rust.Ai is imported by files that use none of its types.
namespace Rust.Ai
{
}
