/*
 * Checks the object's height against waterLevel each frame and switches the scene's global fog
 * between normal and underwater settings when it crosses.
 */
using System;

[Serializable]
public partial class UnderWater : UnityEngine.MonoBehaviour
{
	public virtual void Start ()
	{
		// Normal fog is not applied here, so the scene's fog stays as it was until the first
		// crossing.
		isUnderWater = false;
		normalFogDensity = 0;
		waterFogDensity = 0.01f;
	}

	public virtual void Update ()
	{
		// Acts only when the state changes, so fog is set once per crossing; a height exactly at
		// waterLevel counts as above water.
		if (this.transform.position.y < waterLevel != isUnderWater) {
			isUnderWater = this.transform.position.y < waterLevel;
            if (isUnderWater)
                SetUnderWater();
            else if (!isUnderWater)
                SetNormal();
        }
	}

	public virtual void SetNormal ()
	{
		UnityEngine.RenderSettings.fogColor = normalColor;
		UnityEngine.RenderSettings.fogDensity = normalFogDensity;
	}

	public virtual void SetUnderWater ()
	{
		UnityEngine.RenderSettings.fogColor = underwaterColor;
		UnityEngine.RenderSettings.fogDensity = waterFogDensity;
	}

	public virtual void Main ()
	{
	}
}
