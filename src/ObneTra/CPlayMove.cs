/*
 * Teleports a 3D actor with a fade. Its skinned meshes switch to a transparent cutout shader and
 * fade out, then the object jumps to the target and fades back in. InitInfo stores the target and
 * swaps the shaders, and Start sets the first step. Update then moves one step per frame through
 * Disappear, Move, Show and Over, so the fade is counted in frames, not seconds.
 */
using UnityEngine;

namespace ObneTra
{
	internal class CPlayMove : CAniPlay
	{
		private Vector3 m_Target;

		private eMoveStep m_Step;

		private SkinnedMeshRenderer[] m_MRendererS = null;

		private GameObject m_Obj = null;

		private float m_nAlpha;

		public CPlayMove()
		{
		}

		public override void Release()
		{
			this.m_Obj = null;
			this.m_MRendererS = null;
		}

		public override void InitInfo(GameObject obj, Vector3 target)
		{
			// A null object leaves m_Obj null, so Start ends the play straight away.
			if (obj == null)
			{
				return;
			}
			this.m_Target = target;
			this.m_Obj = obj;
			this.m_nAlpha = 1f;
			this.SetHideShader();
		}

		/// <summary>
		/// Every material on each skinned renderer gets the transparent cutout shader, so that the
		/// alpha written in Update changes what is drawn.
		/// </summary>
		public void SetHideShader()
		{
			this.m_MRendererS = this.m_Obj.GetComponentsInChildren<SkinnedMeshRenderer>();
			SkinnedMeshRenderer[] mRendererS = this.m_MRendererS;
			for (int i = 0; i < mRendererS.Length; i++)
			{
				SkinnedMeshRenderer skinnedMeshRenderer = mRendererS[i];
				Material[] materials = skinnedMeshRenderer.gameObject.renderer.materials;
				Material[] array = materials;
				for (int j = 0; j < array.Length; j++)
				{
					Material material = array[j];
					material.shader = Shader.Find("Transparent/Cutout/Diffuse");
				}
			}
		}

		public override void Start()
		{
			base.Start();
			this.m_Step = eMoveStep.Disappear;
			if (this.m_Obj == null)
			{
				this.m_bIsPlayOver = true;
				return;
			}
		}

		public override void Update()
		{
			if (this.m_bIsStart && !this.m_bIsPlayOver)
			{
				switch (this.m_Step)
				{
				case eMoveStep.Disappear:
					if (this.m_Obj == null)
					{
						this.m_bIsPlayOver = true;
					}
					else
					{
						// Alpha drops 0.15 per frame: 1, 0.85 and so on down to 0.1, then about
						// -0.05. That value is clamped to 0 here and applied before the step
						// changes, so vanishing takes about eight frames.
						if (this.m_nAlpha <= 0f)
						{
							this.m_Step = eMoveStep.Move;
							this.m_nAlpha = 0f;
						}
						Color color = new Color(1f, 1f, 1f, this.m_nAlpha);
						if (this.m_MRendererS != null)
						{
							SkinnedMeshRenderer[] mRendererS = this.m_MRendererS;
							foreach (SkinnedMeshRenderer skinnedMeshRenderer in mRendererS)
							{
								color.a = this.m_nAlpha;
								if (skinnedMeshRenderer != null)
								{
									skinnedMeshRenderer.gameObject.renderer.material.color = color;
								}
							}
						}
						// On the switching frame this leaves alpha at about -0.15, which is the
						// value Show starts from.
						this.m_nAlpha -= 0.15f;
					}
					break;
				case eMoveStep.Move:
					if (this.m_Obj == null)
					{
						this.m_bIsPlayOver = true;
					}
					else
					{
						this.m_Obj.transform.position = this.m_Target;
						this.m_Step = eMoveStep.Show;
					}
					break;
				case eMoveStep.Show:
					// Alpha rises 0.5 per frame from -0.15: -0.15, 0.35, 0.85, then 1.35, which is
					// clamped to 1. That frame sets Over and records m_fStartTime, and the next
					// frame ends the play.
					if (this.m_nAlpha >= 1f)
					{
						this.m_Step = eMoveStep.Over;
						this.m_fStartTime = Time.time;
						this.m_nAlpha = 1f;
					}
					Color color2 = new Color(1f, 1f, 1f, this.m_nAlpha);
					if (this.m_MRendererS != null)
					{
						SkinnedMeshRenderer[] mRendererS = this.m_MRendererS;
						foreach (SkinnedMeshRenderer skinnedMeshRenderer2 in mRendererS)
						{
							color2.a = this.m_nAlpha;
							if (skinnedMeshRenderer2 != null)
							{
								skinnedMeshRenderer2.gameObject.renderer.material.color = color2;
							}
						}
					}
					this.m_nAlpha += 0.5f;
					break;
				case eMoveStep.Over:
					this.m_bIsPlayOver = true;
					break;
				}
			}
		}
	}
}
