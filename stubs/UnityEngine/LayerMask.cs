// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the layer-name table. The project's
// layer names are not at hand: the built-in names keep their numbers, and each other name gets the
// next free user layer (8..31) the first time it is asked for; -1 when none is left.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int nextUserLayer = 8;

		public static int NameToLayer(string layerName)
		{
			int l;
			if (layers.TryGetValue(layerName, out l)) return l;
			if (nextUserLayer > 31) return -1;
			layers[layerName] = nextUserLayer;
			return nextUserLayer++;
		}

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}
}
