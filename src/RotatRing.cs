/*
 * Spins the object endlessly about z, with an optional random start angle and direction. Each turn
 * takes timePerRound divided by a random speed factor. The spin stops once the object falls more
 * than stopDis behind the main camera in z.
 */
using UnityEngine;

public class RotatRing :CC3Node
{
    public float stopDis;
    bool isStoped;
    public bool willRandomAngle = true;
    public float timePerRound = 5;
    public Vector2 speedRandomRange = new Vector2(1, 1);
    public bool willRandomDirection = true;
    public int dir = 1;
    public bool willAutoStop = true;
    private Camera realCamera;
    void Start()
    {
        if (willRandomAngle)
        {
            transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        }
        if (willRandomDirection)
        {
            if (Random.Range(-1f, 1f) < 0)
            {
                dir = -dir;
            }
        }
        // Example: timePerRound 5 with a factor of 2 gives one 360 degree turn every 2.5 s; a dir
        // of -1 turns the other way.
        runAction(new CCActions[] { CC3RotateBy.act(timePerRound / Random.Range(speedRandomRange.x, speedRandomRange.y), new Vector3(0, 0, 360 * dir)).repeatForever() });
        // Without UIScene no camera is stored, and Update then never stops the spin.
        if (UIScene.INSTANCE != null)
        {
            realCamera = UIScene.INSTANCE.mainNavCamera.realCamera;
        }

    }

    void Update()
    {
        if (realCamera == null || !willAutoStop)
                 return;
        // The z offset from the camera, shifted by 0.82. The spin stops when this drops below
        // -stopDis, and isStoped keeps stopAllActions from being called again.
        float dis = transform.position.z - realCamera.transform.position.z + 0.82f;

        if (dis < -stopDis && !isStoped)
        {
            isStoped = true;
            stopAllActions();
        }
    }
}
