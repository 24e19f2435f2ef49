/*
 * Positions, colors and fires two particle systems for a liquid overflow splash; position and
 * color should be set before MakeSplash so the burst uses them.
 */
using UnityEngine;

public class OverflowSplashController : MonoBehaviour {

	public ParticleSystem particles;
	public ParticleSystem centerParticles;

	public void MakeSplash() {
		particles.Play();
		centerParticles.Play();
	}

	public void SetSplashPosition(Vector3 emitterPosition) {
		// Both emitters sit at world x = 0 and z = 0, half a unit below the given y.
		particles.transform.position = new Vector3(0, emitterPosition.y - 0.5f, 0);
		centerParticles.transform.position = new Vector3(0, emitterPosition.y - 0.5f, 0);
	}

	public void SetSplashColor(LiquidColorData color) {
		var mainModule = particles.main;
		var colors = mainModule.startColor;
		colors.color = color.glassLiquidBase;
		colors.colorMax = color.glassLiquidBase;
		colors.colorMin = color.glassLiquidBrightest;

		// startColor is a struct copy, so the edited value has to be assigned back, here to both
		// systems.
		mainModule.startColor = colors;

		var centerMainModule = centerParticles.main;
		centerMainModule.startColor = colors;
	}
}
