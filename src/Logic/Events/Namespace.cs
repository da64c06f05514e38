// The namespace Logic.Events is imported by files that use none of its types.
namespace Logic.Events
{
}
