// The namespace GameItems is imported by first-commit files, though none of its types is used there.
namespace GameItems
{
}
