/// <summary>
/// Keys for character properties, numbered 0 to 27 in order, covering progression, combat stats,
/// speed and durability.
/// </summary>
public enum RolePropKey
{
	Fs,
	BreakLevel,
	Exp,
	Star,
	StarQuality,
	CardQuality,
	State,
	Hp,
	Attack,
	Defence,
	Magiccde,
	Dodg,
	Critraeresist,
	Block,
	BlockResist,
	Critdamage,
	Critdamageresist,
	Healer,
	Mp,
	Damage,
	Damagerseist,
	Attackspeed,
	Hit,
	Crit,
	MoveSpeed,
	Level,
	Durability,
	MoveSpeedPercent
}
