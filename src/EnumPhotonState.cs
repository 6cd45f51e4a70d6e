/// <summary>
/// Where the Photon session is: nowhere yet, in a matching room, or in a match.
/// </summary>
public enum EnumPhotonState
{
	None = 0,
	Room = 1,
	Game = 2
}
