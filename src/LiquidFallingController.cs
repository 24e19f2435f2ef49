/*
 * Animates a pour stream between bottle and glass as a curve drawn by two LiquidFalling layers,
 * and reports the pour to GameController while the stream reaches the glass's liquid surface.
 * SetGlassTransform must be called before StartAnimation, because the coroutine reads
 * glassFillingUpController straight away. Each frame the coroutine lowers the curve parameter from
 * and, after StopAnimation, also to. The start point is the glass position, and the end point
 * follows the bottle until the stop. The loop ends when the tail point reaches the liquid surface
 * or when to drops to the recorded contact value. It then stops the pour sound, may restart the
 * fizzy loop, and destroys its own GameObject.
 */
using System.Collections;
using UnityEngine;

public class LiquidFallingController : MonoBehaviour
{
	private LiquidFalling liquidFallingBackground;
	private LiquidFalling liquidFallingForeground;
	private MeshRenderer meshRendererliquidFalling;
	private Transform bottle;
	private Transform glass;
	private GlassFillingUpController glassFillingUpController;
	/// <summary>
	/// Width last given to SetWidth, passed to GameController.GlassFillingUp each frame while
	/// pouring with the stream head in the liquid.
	/// </summary>
	private float lastWidth;

	private Vector3 start;
	private Vector3 end;
	[Range(0, 1)]
	public float from = .0f;
	private bool endAnimation;

	private GameController gameController;
	/// <summary>
	/// Set once the closing call for this pour has been made, so that call happens only once. Reset
	/// when each animation starts.
	/// </summary>
	public bool zeroLiquidValue = false;

	/// <summary>
	/// Set by StopAnimation when the stream head was already at or below the liquid surface at the
	/// moment of stopping.
	/// </summary>
	private bool touchGlassLiquid;

	public Vector3 handle1 = new Vector3(0, 2.5f);
	public Vector3 handle2 = new Vector3(-1.2f, 10.68f);
	[Range(0, 1)]
	public float to = 1.0f;

	private void Awake()
	{
		liquidFallingBackground = transform.FindDeepChild("LiquidFallingBackground").GetComponent<LiquidFalling>();
		liquidFallingForeground = transform.FindDeepChild("LiquidFallingForeground").GetComponent<LiquidFalling>();
		meshRendererliquidFalling = liquidFallingBackground.GetComponent<MeshRenderer>();
		gameController = FindObjectOfType<GameController>();
	}

	public void SetBottleTransform(Transform trans)
	{
		bottle = trans;
	}

	private void SetNewStartPosition()
	{
		start = new Vector3(glass.transform.position.x, glass.transform.position.y);
	}

	private void SetNewEndPosition()
	{
		if (bottle != null)
		{
			end = bottle.transform.position;
		}
	}

	public void StartAnimation()
	{
		StartCoroutine(Animation());
	}

	public void StopAnimation()
	{
		endAnimation = true;

		// Uses the field from, which holds the value from the coroutine's last frame.
		Vector3 posTo = BezierMeshCalculator.PointOnPath(from, start, handle1 + liquidFallingBackground.transform.position, handle2 + liquidFallingBackground.transform.position, end);
		if (IsPointBelowLiquidInGlass(posTo.y))
		{
			touchGlassLiquid = true;
		}
	}

	private IEnumerator Animation()
	{
		float endStart = 0;
		bool savedEndStart = false;
		// These locals shadow the fields. Both start at 1, so the drawn span between from and to
		// is empty at first.
		float from = 1.0f;
		float to = 1.0f;

		SetNewStartPosition();

		StopSparklingSound();
		bool isFizzy = LiquidTypes.IsFizzy(glassFillingUpController.GetLastLiquid().type);
		AudioSource soundObject = PlayLiquidSound(isFizzy);

		zeroLiquidValue = false;

		// Stop animation when liquid curve has endpoint in water level
		while (true)
		{
			// At 60 fps deltaTime is about 0.0167, so each step is about 0.05 and from falls from
			// 1 to 0 in about 20 frames.
			float animationSpeed = Time.deltaTime * 3f;

			if (!endAnimation)
			{
				from = Mathf.Max(0f, from - animationSpeed);
				// The end point tracks the bottle only while pouring and stays fixed after
				// StopAnimation.
				SetNewEndPosition();
			}
			else
			{
				from = Mathf.Max(0f, from - animationSpeed);
				to = Mathf.Max(0f, to - animationSpeed);
			}

			this.from = from;
			this.to = to;

			SetAnimationFrame();

			Vector3 posFrom = BezierMeshCalculator.PointOnPath(from, start, handle1 + liquidFallingBackground.transform.position, handle2 + liquidFallingBackground.transform.position, end);
			if (IsPointBelowLiquidInGlass(posFrom.y))
			{
				if (!savedEndStart)
				{
					savedEndStart = true;
					// endStart holds the from value at first contact with the surface. The check
					// against to below ends the loop when the tail gets back there.
					endStart = this.from;
				}

				if (!endAnimation)
				{
					gameController.GlassFillingUp(lastWidth);
				}
				else
				{
					// After a stop, only one closing action happens. If the head was already in
					// the liquid at the stop, filling is ended with 0; otherwise
					// ConstGlassFillingUp.CreateObject is given the controller.
					if (!zeroLiquidValue && touchGlassLiquid)
					{
						zeroLiquidValue = true;
						gameController.GlassFillingUp(0f);
					}

					if (!zeroLiquidValue && !touchGlassLiquid)
					{
						zeroLiquidValue = true;
						ConstGlassFillingUp.CreateObject(gameController);
					}
				}

				Vector3 posTo = BezierMeshCalculator.PointOnPath(to, start, handle1 + liquidFallingBackground.transform.position, handle2 + liquidFallingBackground.transform.position, end);
				// Once the tail point is also at or below the surface, the whole stream is in the
				// glass and the loop ends.
				if (IsPointBelowLiquidInGlass(posTo.y))
				{
					break;
				}
			}


			// If the surface was never touched, endStart stays 0, and the loop ends when to
			// reaches 0.
			if (endStart >= to)
			{
				break;
			}

			yield return new WaitForEndOfFrame();
		}

		if (soundObject != null && soundObject.isPlaying)
		{
			soundObject.Stop();
		}

		if (isFizzy && gameController.FillingUpEnabled)
		{
			AudioController.instance.Play("sparkling_water_in_glass_loop", null, false, true);
		}

		// Sends the zero call if no closing action ran inside the loop, so filling always gets a
		// final 0 here.
		if (!zeroLiquidValue)
		{
			gameController.GlassFillingUp(0f);
		}
		// Each controller does one pour and then removes itself.
		Destroy(gameObject);
	}

	private bool IsPointBelowLiquidInGlass(float pointPosY)
	{
		// A point within Mathf.Approximately of the surface also counts as below it.
		return Mathf.Approximately(pointPosY, glassFillingUpController.GetLastLiquidUpperPosition()) || pointPosY <= glassFillingUpController.GetLastLiquidUpperPosition();
	}

	private static void StopSparklingSound()
	{
		GameObject sound = AudioController.instance.Exist("sparkling_water_in_glass_loop");
		if (sound != null)
		{
			AudioSource source = sound.GetComponent<AudioSource>();
			if (source.isPlaying)
			{
				source.Stop();
			}
		}
	}

	private AudioSource PlayLiquidSound(bool isFizzy)
	{
		string soundName = string.Empty;
		// Picks one of four sounds by whether the glass is empty and whether the last liquid is
		// fizzy.
		if (glassFillingUpController.IsGlassEmpty())
		{
			if (isFizzy)
			{
				soundName = "pour_sparkling_water_empty";
			}
			else
			{
				soundName = "pour_still_water_empty";
			}
		}
		else
		{
			if (isFizzy)
			{
				soundName = "pour_sparkling_water_half";
			}
			else
			{
				soundName = "pour_still_water_half";
			}
		}

		GameObject sound = AudioController.instance.Play(soundName, null, false, false);
		if (sound != null)
		{
			return sound.GetComponent<AudioSource>();
		}

		return null;
	}

	public void SetWidth(float width)
	{
		lastWidth = width;
		liquidFallingBackground.SetWidth(width);
		// The foreground stream is half as wide as the background one.
		liquidFallingForeground.SetWidth(width * .5f);
	}

	public void SetAnimationFrame()
	{
		liquidFallingBackground.SetPosition(start, end, handle1, handle2, from, to);
		liquidFallingForeground.SetPosition(start, end, handle1, handle2, from, to);

		// Fixed z values of 4.8 and 4.7 keep the two layers at different depths, so their draw
		// order does not change.
		liquidFallingBackground.transform.position = new Vector3(liquidFallingBackground.transform.position.x, liquidFallingBackground.transform.position.y, 4.8f);
		liquidFallingForeground.transform.position = new Vector3(liquidFallingForeground.transform.position.x, liquidFallingForeground.transform.position.y, 4.7f);
	}

	public void SetMaterials(Material backgroundFluidMaterial, Material foregroundFluidMaterial)
	{
		liquidFallingBackground.SetMaterial(backgroundFluidMaterial);
		liquidFallingForeground.SetMaterial(foregroundFluidMaterial);
	}

	public void SetGlassTransform(Transform glassFront)
	{
		glass = glassFront;
		glassFillingUpController = glassFront.GetComponent<GlassFillingUpController>();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(start), .1f);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.TransformPoint(end), .1f);
	}
}
