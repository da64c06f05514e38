// The namespace ProcGenWorld is imported by files that use none of its types.
namespace ProcGenWorld
{
}
