// The namespace GameItems is imported by files that use none of its types.
namespace GameItems
{
}
