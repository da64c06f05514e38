// The namespace ProcGenWorld is imported by first-commit files, though none of its types is used there.
namespace ProcGenWorld
{
}
