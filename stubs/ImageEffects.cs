// Stands in for the two camera image effects the game switches (blur behind pop-ups, bloom with a
// grey-effect target). Nothing is drawn: they keep what they are given.
using UnityEngine;

public class BloomOptimized : MonoBehaviour
{
    public static BloomOptimized INSTANCE;
    public GameObject needGreyEffect;

    void Awake()
    {
        BloomOptimized.INSTANCE = this;
    }
}

public class BlurOptimized : MonoBehaviour
{
    public float blurSize;

    // The blur goes from fromSize to size; with nothing drawn, only the size reached is kept.
    public void animateBlurToSize(float size, float fromSize)
    {
        this.blurSize = size;
    }
}
