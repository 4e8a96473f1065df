/*
 * Small holders that record a material's shader, a light's range, or the renderer slots a removed
 * material filled, so each can be restored later.
 */
using UnityEngine;

class MaterialShaderPODO {
	public Material TheMat;
	public Shader OriginalShader;

	public MaterialShaderPODO(Material theMat) {
		TheMat = theMat;
		OriginalShader = theMat.shader;
	}
}
	
class LightPODO {
	public Light TheLight;
	public float OriginalRange;

	public LightPODO(Light light) {
		TheLight = light;
		OriginalRange = light.range;
	}

	/// <summary>
	/// Lets a Light be used where a LightPODO is expected, capturing its range at the moment of
	/// conversion.
	/// </summary>
	public static implicit operator LightPODO(Light light) {
		return new LightPODO(light);
	}
}

class MaterialReference {
	public int TheIndex;
	public Renderer theRenderer;

	public MaterialReference(int index, Renderer renderer) {
		TheIndex = index;
		theRenderer = renderer;
	}
}

class RemovedMatRef {
	public Material TheMat;
	public System.Collections.Generic.List<MaterialReference> Refs;

	public RemovedMatRef(Material theMat) {
		TheMat = theMat;
		Refs = new System.Collections.Generic.List<MaterialReference>();
	}

	public void ReaddMaterial() {
		foreach (MaterialReference m in Refs) {
			// The array is assigned back whole, since editing the returned array alone leaves the
			// renderer unchanged.
			Material[] mats = m.theRenderer.materials;
			mats[m.TheIndex] = TheMat;
			m.theRenderer.materials = mats;
		}
	}
}
