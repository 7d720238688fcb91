/*
 * Tints one colour property of a material to a target colour over a duration, a step each frame,
 * then calls the target's public method by name and removes itself. CC3Node.stopAllActions
 * destroys it to stop the tint.
 */
using UnityEngine;

public class MaterialTintTo : MonoBehaviour {
    private Material mat;
    private string property;
    private float duration;
    private float elapsed;
    private Color from;
    private Color to;
    private object target;
    private string method;

    public void beginAction(Material mat, string property, float duration, Color to, object target, string method) {
        this.mat = mat;
        this.property = property;
        this.duration = duration;
        this.elapsed = 0;
        this.from = mat.GetColor(property);
        this.to = to;
        this.target = target;
        this.method = method;
    }

    void Update() {
        this.elapsed += Time.deltaTime;
        float t = Mathf.Min(1f, this.elapsed / this.duration);
        this.mat.SetColor(this.property, new Color(
            Mathf.Lerp(this.from.r, this.to.r, t),
            Mathf.Lerp(this.from.g, this.to.g, t),
            Mathf.Lerp(this.from.b, this.to.b, t),
            Mathf.Lerp(this.from.a, this.to.a, t)));
        if (t >= 1f) {
            Destroy(this);
            this.target.GetType().GetMethod(this.method).Invoke(this.target, null);
        }
    }
}
