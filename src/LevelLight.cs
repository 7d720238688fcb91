/*
 * Drives one scene light between a fixed main-menu look and per-level settings chosen by index.
 * changeToIndex(-1) snaps the light to the uiMain values; any other index starts 4-second colour
 * and position actions, and Update then eases intensity and range toward that level's targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLight : MonoBehaviour {
    public static LevelLight INSTANCE;
    private int desIndex = -1;
    private Light levelLight;
    public Vector2 uiMainDis;
    public Color uiMainColor;
    /// <summary>
    /// For each level index, x is the target local z position, y the intensity and z the range.
    /// </summary>
    public List<Vector3> DisIntenRange;
    public List<Color> levelColor;
    private void Awake()
    {
        LevelLight.INSTANCE = this;
        this.levelLight = this.GetComponent<Light>();
    }
    void Update ()
    {
        // Each frame closes 2% of the remaining gap. Example: intensity 1 with target 3 becomes
        // 1.04, so the change slows as it nears the target and depends on frame rate.
        if (this.desIndex != -1)
        {
            this.levelLight.intensity += (this.DisIntenRange[this.desIndex].y - this.levelLight.intensity) * 0.02f;
            this.levelLight.range += (this.DisIntenRange[this.desIndex].z - this.levelLight.range) * 0.02f;
        }
    }

    public void changeToIndex(int index)
    {
        Debug.Log("changeToIndex:" + index);
        // Cancels any tint or move still running from an earlier call so they don't fight the new
        // target.
        ZENNEMEXUtils.nodeIt(this.levelLight.gameObject).stopAllActions();
        this.desIndex = index;
        if (this.desIndex == -1)
        {
            this.transform.localPosition = new Vector3(0, 0, this.uiMainDis.x);
            this.levelLight.color = this.uiMainColor;
            this.levelLight.intensity = this.uiMainDis.y;
            this.levelLight.range = 3.49f;
        }
        else
        {
            // The index must be valid in both levelColor and DisIntenRange; intensity and range
            // are left for Update to ease.
            ZENNEMEXUtils.nodeIt(this.levelLight.gameObject).runAction(CCTintTo.act(4, this.levelColor[index]));
            ZENNEMEXUtils.nodeIt(this.levelLight.gameObject).runAction(CC3MoveTo.act(4, new Vector3(0, 0, this.DisIntenRange[index].x)));
        }
    }
}
