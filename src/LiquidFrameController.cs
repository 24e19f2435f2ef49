/*
 * Cuts down a sprite that reaches above the glass edge. With diff equal to sprite top minus edge
 * plus 0.1, the height shrinks by diff/1.1 and the sprite moves down by diff/2. For a top of 3 and
 * an edge of 2, diff is 1.1, the height drops by 1 and the sprite moves down 0.55.
 */
using UnityEngine;

public class LiquidFrameController : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	
	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetLiquidFrameHeight(Vector3 glassUpperEdge)
	{
		float upperEdge = spriteRenderer.bounds.max.y;
		float diffBetweenYPositions = upperEdge - glassUpperEdge.y + 0.1f;

		Vector2 spriteSize = spriteRenderer.size;
		spriteSize.y -= diffBetweenYPositions * (1 / 1.1f);
		spriteRenderer.size = spriteSize;

		Vector3 spritePosition = transform.position;
		spritePosition.y -= diffBetweenYPositions * 0.5f;
		transform.position = spritePosition;
	}
}
