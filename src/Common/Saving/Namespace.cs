// The namespace Common.Saving is imported by files that use none of its types.
namespace Common.Saving
{
}
