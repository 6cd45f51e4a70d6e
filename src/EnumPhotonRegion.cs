/// <summary>
/// Photon regions. Eu, Us and Asia follow the region dropdown order; the value is also sent to the
/// server and kept in PlayerPrefs "photonRegion".
/// </summary>
public enum EnumPhotonRegion
{
	Eu = 0,
	Us = 1,
	Asia = 2,
	China = 3
}
