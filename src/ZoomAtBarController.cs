/*
 * Zooms the bar scene in and out by tweening the scale and x/y position of the assigned scene
 * parts with one-second cubic easing. ZoomAtBar enlarges the bar and leaves, pushes dude, stuff
 * and buttons toward the edges and lowers the glasses; ResetZoom tweens the same parts back to
 * fixed positions. IsZoomAtBar reports true from the start of a zoom in until 1.2 s after a zoom
 * out begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomAtBarController : MonoBehaviour {

    public Transform bar;
    public Transform sea;
    public Transform topLeafes;
    public Transform bottomLeafes;
    public Transform dude;
    public Transform stuff;
    [HideInInspector]
    public Transform[] glass;
    public Transform buttons;

    bool zoomAtBar = false;

    public void ZoomAtBar() {
        AudioController.instance.Play("start_game_zoom");

        // Set at once on zoom in, but cleared only after zoom out finishes; a zoom out still
        // finishing is dropped.
        StopAllCoroutines();
        zoomAtBar = true;

        ZoomTransform(bar, 3, 1);
        MoveTransform(bar, Vector3.up * 2.46f, 1);

        ZoomTransform(sea, 1.1f, 1);

        MoveTransform(topLeafes, new Vector3(-4.88f, 6.15f, 0), 1);
        MoveTransform(bottomLeafes, new Vector3(7.09f, -0.90f, 0), 1);
        ZoomTransform(topLeafes, 1.755f, 1);
        ZoomTransform(bottomLeafes, 2.2f, 1);

        MoveTransform(dude, new Vector3(10f, -0.65f, 0f), 1);
        MoveTransform(stuff, new Vector3(-10f, 1.77f, 0f), 1);
        MoveTransform(buttons, new Vector3(0f, -14.00f, 0f), 1);

        foreach (Transform g in glass) {
            ZoomTransform(g, 1, 1);
            // Each glass moves to y = -5.45 with its x tripled, so a glass at x = 0.5 goes to x =
            // 1.5; ResetZoom does not move glasses back.
            MoveTransform(g, (Vector3.up * -5.45f) + (Vector3.right * g.position.x * 3), 1);
        }
    }

    /// <summary>
    /// Scales to (to, to, 1), so z stays unscaled; the parameter named transform hides the
    /// component's own transform.
    /// </summary>
    void ZoomTransform(Transform transform, float to, float time) {
        Vector3 newScale = new Vector3(to, to, 1);
        iTween.ScaleTo(transform.gameObject, iTween.Hash(
                "scale", newScale,
                "time", time,
                "easetype", iTween.EaseType.easeInOutCubic
        ));
    }

    /// <summary>
    /// Only x and y are passed, so each object's z is kept.
    /// </summary>
    void MoveTransform(Transform transform, Vector3 to, float time) {
        iTween.MoveTo(transform.gameObject, iTween.Hash(
                "x", to.x,
                "y", to.y,
                "time", time,
                "easetype", iTween.EaseType.easeInOutCubic
        ));
    }

    public void ResetZoom() {

        ZoomTransform(bar, 1, 1);
        MoveTransform(bar, Vector3.zero, 1);

        ZoomTransform(sea, 1, 1);

        MoveTransform(topLeafes, new Vector3(-2.13f, 2.07f, 0), 1);
        MoveTransform(bottomLeafes, new Vector3(2.88f, -1.01f, 0), 1);
        ZoomTransform(topLeafes, 1f, 1);
        ZoomTransform(bottomLeafes, 1f, 1);

        MoveTransform(dude, new Vector3(1.92f, -0.65f, 0f), 1);
        MoveTransform(stuff, new Vector3(-2.27f, -0.23f, 0f), 1);
        MoveTransform(buttons, new Vector3(0f, -4.54f, 0f), 1);

        StartCoroutine(EndOfZoomOut());
    }

    IEnumerator EndOfZoomOut() {
        // The wait lasts a little longer than the one-second tweens before the flag clears.
        yield return new WaitForSeconds(1.2f);
        zoomAtBar = false;
    }

    public bool IsZoomAtBar() {
        return zoomAtBar;
    }
}
