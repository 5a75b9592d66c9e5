/*
 * Declares settable identifier, name and integer level properties for implementing types.
 */
namespace Integration
{
    public interface ILevelEntity
    {
        string Id { get; set; }
        string Name { get; set; }
        int Level { get; set; }
    }
}
