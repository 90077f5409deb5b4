/*
 * Re-resolves the shader of every material on a set of renderers by shader name, and puts back
 * each material's render queue where it was custom. GetAllRender fills three serialized renderer
 * lists from this object and its children, including inactive ones. ReassignShader then walks
 * those lists and swaps each material's shader for the one GetShader returns. GetShader looks
 * names up through a cache that ReassignShader empties at the end of each pass. The lists must be
 * filled, by GetAllRender or in the inspector, before ReassignShader has anything to work on.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialController : MonoBehaviour
{
	public MaterialController()
	{
	}

	internal void ReassignShader()
	{
		int num = 0;
		string text = string.Empty;
		for (int i = 0; i < this.MeshRenderList.Count; i++)
		{
			for (int j = 0; j < this.MeshRenderList[i].materials.Length; j++)
			{
				// The queue is read before the shader is replaced so the same value can be written
				// back afterwards.
				num = this.MeshRenderList[i].materials[j].renderQueue;
				// text is passed as the tag key and also receives the lookup result, which then
				// becomes the key for the next material. A non-empty result forces the saved queue
				// to be restored.
				text = this.MeshRenderList[i].materials[j].GetTag(text, true);
				this.MeshRenderList[i].materials[j].shader = this.GetShader(this.MeshRenderList[i].materials[j].shader.name);
				// The saved queue is restored when the tag result is non-empty or the queue is
				// neither 2000 nor 3000. For example, 2450 is put back, while 2000 with an empty
				// tag result keeps whatever queue the new shader leaves.
				if (!string.IsNullOrEmpty(text) || (num != this.GeometryValue && num != this.TransmissionValue))
				{
					this.MeshRenderList[i].materials[j].renderQueue = num;
				}
			}
		}
		for (int k = 0; k < this.SkinnedMeshRenderList.Count; k++)
		{
			for (int l = 0; l < this.SkinnedMeshRenderList[k].materials.Length; l++)
			{
				num = this.SkinnedMeshRenderList[k].materials[l].renderQueue;
				text = this.SkinnedMeshRenderList[k].materials[l].GetTag(text, true);
				this.SkinnedMeshRenderList[k].materials[l].shader = this.GetShader(this.SkinnedMeshRenderList[k].materials[l].shader.name);
				if (!string.IsNullOrEmpty(text) || (num != this.GeometryValue && num != this.TransmissionValue))
				{
					this.SkinnedMeshRenderList[k].materials[l].renderQueue = num;
				}
			}
		}
		for (int m = 0; m < this.ParticleRenderList.Count; m++)
		{
			for (int n = 0; n < this.ParticleRenderList[m].materials.Length; n++)
			{
				num = this.ParticleRenderList[m].materials[n].renderQueue;
				text = this.ParticleRenderList[m].materials[n].GetTag(text, true);
				this.ParticleRenderList[m].materials[n].shader = this.GetShader(this.ParticleRenderList[m].materials[n].shader.name);
				if (!string.IsNullOrEmpty(text) || (num != this.GeometryValue && num != this.TransmissionValue))
				{
					this.ParticleRenderList[m].materials[n].renderQueue = num;
				}
			}
		}
		// Emptying the cache here limits it to one pass, so the next call finds shaders again with
		// Shader.Find.
		this.AssignedShaderList.Clear();
	}

	private Shader GetShader(string shaderName)
	{
		// Linear search by name, where the first cached shader whose name matches is returned.
		for (int i = 0; i < this.AssignedShaderList.Count; i++)
		{
			if (this.AssignedShaderList[i].name == shaderName)
			{
				return this.AssignedShaderList[i];
			}
		}
		// On a miss, the Shader.Find result is added to the cache, so later materials with the
		// same shader name reuse it within this pass.
		Shader shader = Shader.Find(shaderName);
		this.AssignedShaderList.Add(shader);
		return shader;
	}

	/// <summary>
	/// Runs from the component's context menu in the editor. It clears all three lists first, so it
	/// replaces their contents rather than appending.
	/// </summary>
	[ContextMenu("GetAllRender")]
	private void GetAllRender()
	{
		this.MeshRenderList.Clear();
		this.SkinnedMeshRenderList.Clear();
		this.ParticleRenderList.Clear();
		// Passing true includes inactive objects, and GetComponentsInChildren also searches this
		// object itself.
		MeshRenderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			this.MeshRenderList.Add(componentsInChildren[i]);
		}
		SkinnedMeshRenderer[] componentsInChildren2 = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			this.SkinnedMeshRenderList.Add(componentsInChildren2[j]);
		}
		ParticleSystemRenderer[] componentsInChildren3 = base.gameObject.GetComponentsInChildren<ParticleSystemRenderer>(true);
		for (int k = 0; k < componentsInChildren3.Length; k++)
		{
			this.ParticleRenderList.Add(componentsInChildren3[k]);
		}
	}

	/// <summary>
	/// Serialized so the collected renderer references are stored with the scene or prefab.
	/// </summary>
	[SerializeField]
	private List<MeshRenderer> MeshRenderList = new List<MeshRenderer>();

	[SerializeField]
	private List<SkinnedMeshRenderer> SkinnedMeshRenderList = new List<SkinnedMeshRenderer>();

	[SerializeField]
	private List<ParticleSystemRenderer> ParticleRenderList = new List<ParticleSystemRenderer>();

	private List<Shader> AssignedShaderList = new List<Shader>();

	/// <summary>
	/// 2000 and 3000 are Unity's built-in Geometry and Transparent queue values. A material on
	/// exactly one of these, with an empty tag result, is left with the queue the new shader gives
	/// it.
	/// </summary>
	private readonly int GeometryValue = 2000;

	private readonly int TransmissionValue = 3000;
}
