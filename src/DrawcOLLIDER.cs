/*
 * Draws the world-space bounds of this object's BoxCollider as a LineRenderer wireframe, rebuilt
 * in Start and every Update so it follows the collider. Drawing depends on JWGameShell's
 * willShowCollier flag. When that flag is false, the renderer is destroyed; it is recreated the
 * next time the flag is true. Objects without a BoxCollider draw nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawcOLLIDER : MonoBehaviour {


    /// <summary>
    /// Corners of the axis-aligned bounds, where front means the face at minimum z and back the
    /// face at maximum z.
    /// </summary>
    private Vector3 v3FrontTopLeft;
    private Vector3 v3FrontTopRight;
    private Vector3 v3FrontBottomLeft;
    private Vector3 v3FrontBottomRight;
    private Vector3 v3BackTopLeft;
    private Vector3 v3BackTopRight;
    private Vector3 v3BackBottomLeft;
    private Vector3 v3BackBottomRight;

	public Color color= Color.red;
	private LineRenderer  lineDrawer;

	void Update () {
		this.DrawBox();
	}
	void Start () {
		this.DrawBox();
	}

	/// <summary>
	/// The LineRenderer is added only once, and width and color are set when it is created. A later
	/// change to color applies only after the renderer is recreated.
	/// </summary>
	void getLineDrawer()
	{
		if(this.lineDrawer == null)
		{
			this.lineDrawer = base.gameObject.AddComponent<LineRenderer>();
			this.lineDrawer.SetWidth(0.02f, 0.02f);
			this.lineDrawer.SetColors(this.color, this.color);
		}
	}


    private void DrawBox()
    {
		if(JWGameShell.getInstance().willShowCollier == false)
		{
			if(this.lineDrawer != null)
			{
				Destroy(this.lineDrawer);
			}
			this.lineDrawer = null;
			return ;
		}

        Bounds bound;
        BoxCollider boxcollider = GetComponent<BoxCollider>();
        if (boxcollider != null)
        {
            bound = boxcollider.bounds;
        }
        else
        {
            return;
        }

        Vector3 center = bound.center;

        Vector3 extents = bound.extents;


        getLineDrawer();

        this.v3FrontTopLeft = new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z);
        this.v3FrontTopRight = new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z);
        this.v3FrontBottomLeft = new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z);
        this.v3FrontBottomRight = new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z);
        this.v3BackTopLeft = new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z);
        this.v3BackTopRight = new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z);
        this.v3BackBottomLeft = new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z);
        this.v3BackBottomRight = new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z);


		// The 16 points trace all 12 edges as one continuous line, retracing three edges to get
		// around the box. Points 0 to 4 close the front face. With center (0,0,0) and extents
		// (1,1,1), point 0 is (-1,1,-1) and point 1 is (1,1,-1).
		lineDrawer.SetVertexCount(16);
		lineDrawer.SetPosition(0, this.v3FrontTopLeft);
		lineDrawer.SetPosition(1, this.v3FrontTopRight);
		lineDrawer.SetPosition(2, this.v3FrontBottomRight);
		lineDrawer.SetPosition(3, this.v3FrontBottomLeft);
		
		lineDrawer.SetPosition(4, this.v3FrontTopLeft);
		lineDrawer.SetPosition(5, this.v3BackTopLeft);
		lineDrawer.SetPosition(6, this.v3BackBottomLeft);
		lineDrawer.SetPosition(7, this.v3FrontBottomLeft);

        lineDrawer.SetPosition(8, this.v3BackBottomLeft);
        lineDrawer.SetPosition(9, this.v3BackBottomRight);

        lineDrawer.SetPosition(10, this.v3FrontBottomRight);

        lineDrawer.SetPosition(11, this.v3FrontTopRight);

        lineDrawer.SetPosition(12, this.v3BackTopRight);

        lineDrawer.SetPosition(13, this.v3BackTopLeft);

        lineDrawer.SetPosition(14, this.v3BackTopRight);

        lineDrawer.SetPosition(15, this.v3BackBottomRight);
	}
}
