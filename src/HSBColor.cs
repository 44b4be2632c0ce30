using UnityEngine;

public struct HSBColor { // a colour from hue, saturation and brightness, each 0 to 1.

	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a = 1) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public Color ToColor() {
		// The hue picks one of six sectors of the colour wheel; a hue of 1 is red again.
		float sector = h % 1 * 6;
		int i = (int)sector;
		float f = sector - i;
		float p = b * (1 - s);
		float q = b * (1 - s * f);
		float t = b * (1 - s * (1 - f));
		switch (i) {
		case 0: return new Color(b, t, p, a);
		case 1: return new Color(q, b, p, a);
		case 2: return new Color(p, b, t, a);
		case 3: return new Color(p, q, b, a);
		case 4: return new Color(t, p, b, a);
		default: return new Color(b, p, q, a);
		}
	}
}
