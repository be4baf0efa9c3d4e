// A stand-in for the outside HSBColor script (not the real one): a colour as hue, saturation,
// brightness and alpha, each in 0..1, written from what Colorx calls.
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float range = max - min;
		float hue = 0;
		if (range > 0) {
			if (max == color.r) {
				hue = (color.g - color.b) / range;
			} else if (max == color.g) {
				hue = 2 + (color.b - color.r) / range;
			} else {
				hue = 4 + (color.r - color.g) / range;
			}
		}
		return new HSBColor(Mathf.Repeat(hue / 6, 1), max > 0 ? range / max : 0, max, color.a);
	}

	public Color ToColor()
	{
		float sector = Mathf.Repeat(h, 1) * 6;
		int i = (int)sector % 6;
		float f = sector - (int)sector;
		float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
		switch (i) {
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}

	// Hue goes the shorter way round the wheel; a grey end takes the other end's hue.
	public static HSBColor Lerp(HSBColor from, HSBColor to, float t)
	{
		float h0 = from.s == 0 ? to.h : from.h, h1 = to.s == 0 ? from.h : to.h;
		float dh = Mathf.Repeat(h1 - h0 + 0.5f, 1) - 0.5f;
		return new HSBColor(Mathf.Repeat(h0 + dh * t, 1), Mathf.Lerp(from.s, to.s, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
	}
}
