/*
 * Holds a serializable figure: the sprite name shown and each path's ordered points, traced
 * segment by segment.
 */
#region

using System;
using UnityEngine;

#endregion

namespace LANRATIX.ACE.Games.TNT.Drawing {
[Serializable]
public struct FigureDef {
	[SerializeField] public string name;

	[SerializeField] public Vector2[][] paths;

	public FigureDef(string name, Vector2[][] paths) {
		this.name = name;
		this.paths = paths;
	}
}
}
