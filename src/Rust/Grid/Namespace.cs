// The namespace Rust.Grid is imported by first-commit files, though none of its types is used there.
namespace Rust.Grid
{
}
