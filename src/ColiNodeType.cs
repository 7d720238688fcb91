/*
 * Tags a GameObject with a collision node type, block by default.
 */
using UnityEngine;

public class ColiNodeType : MonoBehaviour {
    public EColiNodeType coliType = EColiNodeType.block;

}
