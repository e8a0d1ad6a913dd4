/// <summary>
/// Each value names its spell class as "Spell" plus the value, e.g. SpellFreeze, which
/// GameController.PlayerCastsSpell adds to the spell object.
/// </summary>
public enum SpellType
{
	Freeze,
	Haste,
	Cubes,
	Shape,
	Move,
	Hold,
	Piece
}
