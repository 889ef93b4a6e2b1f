// The other half of the partial class UnderWater: the fields UnderWater.cs uses.
// The scene sets the water level and the two fog colours.
public partial class UnderWater
{
	private bool isUnderWater;
	public float waterLevel;
	private float normalFogDensity;
	private float waterFogDensity;
	public UnityEngine.Color normalColor;
	public UnityEngine.Color underwaterColor;
}
