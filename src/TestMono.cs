/*
 * On a middle mouse click, puts mat into slot 0 of the renderer's materials, and into slot 25 if
 * that slot exists.
 */
using UnityEngine;

public class TestMono : MonoBehaviour {
    public MeshRenderer ren;
    public Material mat;

    void Start() {

    }

    void Update() {
        if (Input.GetMouseButtonDown(2)) {
            Material[] materials = ren.materials;
            materials[0] = mat;
            if (materials.Length > 25) materials[25] = mat;
            ren.materials = materials;
        }
    }
}
