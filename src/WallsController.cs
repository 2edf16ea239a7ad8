/*
 * Keeps two wall objects at the horizontal screen edges: Init measures half the visible world
 * width and height through the camera, Show places and stretches the walls from those sizes, and
 * Update keeps them level with the camera's height every frame.
 */
using UnityEngine;

public class WallsController : BaseMonoBehaviour
{
    public GameObject leftWall;
    public GameObject rightWall;

    Vector2 screenSize;

    private void Update()
    {
        this.leftWall.transform.position = new Vector3(this.leftWall.transform.position.x, CameraController.Instance.transform.position.y, this.leftWall.transform.position.z);
        this.rightWall.transform.position = new Vector3(this.rightWall.transform.position.x, CameraController.Instance.transform.position.y, this.rightWall.transform.position.z);
    }

    /// <summary>
    /// Overrides the base Init, so the controller does not hide itself here.
    /// </summary>
    public override void Init()
    {
        this.screenSize = new Vector2();

        // Distance between the world points of two screen corners, halved: if the screen spans
        // 17.78 by 10 world units, screenSize becomes (8.89, 5).
        this.screenSize.x = Vector2.Distance(CameraController.Instance.cam.ScreenToWorldPoint(new Vector2(0, 0)), CameraController.Instance.cam.ScreenToWorldPoint(new Vector2(Screen.width, 0))) * 0.5f;
        this.screenSize.y = Vector2.Distance(CameraController.Instance.cam.ScreenToWorldPoint(new Vector2(0, 0)), CameraController.Instance.cam.ScreenToWorldPoint(new Vector2(0, Screen.height))) * 0.5f;
    }
    public override void Show()
    {
        // leftWall goes to positive x and rightWall to negative x, both measured from world x 0
        // rather than from the camera's x.
        this.leftWall.transform.position = new Vector3(this.screenSize.x, this.leftWall.transform.position.y, this.leftWall.transform.position.z);
        // The height is set to the full visible height; Init must run first, or both walls get
        // zero height at x 0.
        this.leftWall.transform.localScale = new Vector3(this.leftWall.transform.localScale.x, this.screenSize.y * 2, this.leftWall.transform.localScale.z);
        this.leftWall.SetActive(true);

        this.rightWall.transform.position = new Vector3(-this.screenSize.x, this.rightWall.transform.position.y, this.rightWall.transform.position.z);
        this.rightWall.transform.localScale = new Vector3(this.rightWall.transform.localScale.x, this.screenSize.y * 2, this.rightWall.transform.localScale.z);
        this.rightWall.SetActive(true);
    }
    public override void Hide()
    {
        // Only the walls are deactivated; this object stays active, so Update keeps moving them.
        this.leftWall.SetActive(false);
        this.rightWall.SetActive(false);
    }
}
