// The namespace Equipment.Loot is imported by files that use none of its types.
namespace Equipment.Loot
{
}
