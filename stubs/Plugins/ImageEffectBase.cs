// Stands in for Unity Standard Assets' ImageEffectBase: a camera effect holding a shader and the material
// made from it; no image is ever processed.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;

	protected Material material
	{
		get
		{
			if (m_Material == null) m_Material = new Material(shader);
			return m_Material;
		}
	}
}
