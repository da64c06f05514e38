// The namespace Rust.Grid is imported by files that use none of its types.
namespace Rust.Grid
{
}
