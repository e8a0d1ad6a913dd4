/// <summary>
/// Marks behaviours whose object the Move spell must not move.
/// </summary>
public interface IIgnoreSpellMove
{
}
