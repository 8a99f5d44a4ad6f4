/*
 * Keeps a transform's material RGB as captured by storeOriginalColors, so tints can be applied
 * from that baseline or restored to it; transform must be set first. Alpha is never changed, and
 * since Color is a struct each method writes its edited copy back. subtractFromColors darkens from
 * the current color and floors each channel at 0.
 */
using UnityEngine;

public class ShipElementRecord{
	public Transform transform;
	private float originalR;
	private float originalG;
	private float originalB;

	public ShipElementRecord(){}

	public void storeOriginalColors(){
		Color color = transform.renderer.material.color;
		originalR = color.r;
		originalG = color.g;
		originalB = color.b;
	}

	public void resetToOriginalColors(){
		Color color = transform.renderer.material.color;
		color.r = originalR;
		color.g = originalG;
		color.b = originalB;
		transform.renderer.material.color = color;
	}

	public void addToColors(float r, float g, float b){
		Color color = transform.renderer.material.color;
		// Blends toward 1 by fraction r: original 0.2 with r 0.5 gives 0.2+0.8*0.5 = 0.6, and r 0
		// restores the original.
		color.r = originalR + (1.0f - originalR) * r;
		color.g = originalG + (1.0f - originalG) * g;
		color.b = originalB + (1.0f - originalB) * b;
		transform.renderer.material.color = color;
	}

	public void subtractFromColors(float r, float g, float b){
		Color color = transform.renderer.material.color;
		float finalR = color.r - r;
		float finalG = color.g - g;
		float finalB = color.b - b;
		if(finalR < 0.0f) finalR = 0.0f;
		if(finalG < 0.0f) finalG = 0.0f;
		if(finalB < 0.0f) finalB = 0.0f;
		color.r = finalR;
		color.g = finalG;
		color.b = finalB;
		transform.renderer.material.color = color;
	}
}
