// The namespace Common.Maths is imported by first-commit files, though none of its types is used there.
namespace Common.Maths
{
}
