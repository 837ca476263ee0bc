/// <summary>
/// Each frame, eases the ScreenController's x toward the target for the static page index
/// ScreenPosition, which Awake resets to 0.
/// </summary>
[System.Serializable]
public class TutorialScreen : UnityEngine.MonoBehaviour {
	public UnityEngine.Transform ScreenController;
	private float NewPositionX;
	public static int ScreenPosition;
	public virtual void Awake() => ScreenPosition = 0;
	public virtual void Update() {
		int page = ScreenPosition;
		// Pages 0 to 5 give x = 200 * page - 200; any other page keeps the last target.
		if (page == 0) NewPositionX = -200; else if (page == 1) NewPositionX = 0; else if (page == 2) NewPositionX = 200; else if (page == 3) NewPositionX = 400; else if (page == 4) NewPositionX = 600; else if (page == 5) NewPositionX = 800;
		// Each frame covers deltaTime * 5 of the remaining gap, about 8% at 60 fps.
		float easedX = UnityEngine.Mathf.Lerp(ScreenController.position.x, NewPositionX, UnityEngine.Time.deltaTime * 5);
		UnityEngine.Vector3 controllerPosition = ScreenController.position;
		controllerPosition.x = easedX;
		ScreenController.position = controllerPosition;
	}
}
