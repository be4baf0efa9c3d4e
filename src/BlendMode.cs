/*
 * Declares six named blend modes as an enum; nothing here computes a blend.
 */
using UnityEngine;

public enum BlendMode{
	Copy,
	Multiply,
	MultiplyDouble,
	Add,
	AddSmoooth,
	Blend,
}
