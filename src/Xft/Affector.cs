/*
 * Base class and two concrete affectors that change an EffectNode each frame. An affector keeps
 * its node and type. Update receives the frame delta and writes the node's RotateAngle or
 * LowerLeftUV directly. Reset re-arms per-run state so a node can be reused.
 */
using UnityEngine;

namespace Xft
{
    /// <summary>
    /// 影响器基类
    /// </summary>
    public class Affector
    {
        /// <summary>
        /// 所属节点
        /// </summary>
        public EffectNode Node = null;
        /// <summary>
        /// 类型
        /// </summary>
        public AFFECTORTYPE Type;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="node"></param>
        /// <param name="type"></param>
        public Affector(EffectNode node, AFFECTORTYPE type)
        {
            this.Node = node;
            this.Type = type;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="deltaTime"></param>
        public virtual void Update(float deltaTime) { }
        /// <summary>
        /// Does nothing by default. Only affectors with per-run state override it.
        /// </summary>
        public virtual void Reset() { }
    }
	/// <summary>
	/// 自身旋转影响器
	/// </summary>
    public class RotateAffector : Affector
    {
		/// <summary>
		/// 旋转曲线
		/// </summary>
        protected AnimationCurve RotateCurve = null;
		/// <summary>
		/// 旋转方式
		/// </summary>
        protected RSTYPE RType;
        /// <summary>
        /// Degrees per second added in SIMPLE mode.
        /// </summary>
        protected float Delta;
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="node"></param>
        public RotateAffector(AnimationCurve curve, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
			//set the rotation type
            this.RType = RSTYPE.CURVE;
            this.RotateCurve = curve;
        }
        public RotateAffector(float delta, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
            this.RType = RSTYPE.SIMPLE;
            this.Delta = delta;
        }

        public override void Update(float deltaTime)
        {
            float elapse = Node.GetElapsedTime();
            switch (RType)
            {
                case RSTYPE.CURVE:
                    // CURVE mode samples the curve at the node's elapsed time and truncates the
                    // result to a whole number, so 12.7 becomes 12.
                    Node.RotateAngle = (int)RotateCurve.Evaluate(elapse);
                    break;
                case RSTYPE.SIMPLE:
                    // SIMPLE mode accumulates. Delta 90 with deltaTime 0.02 adds 1.8 degrees.
                    float rotateAngle = Node.RotateAngle + Delta * deltaTime;
                    Node.RotateAngle = rotateAngle;
                    break;
                default:
                    break;
            }
        }
    }
	/// <summary>
	/// UV旋转影响器
	/// </summary>
	public class UVRotAffector : Affector
	{
		protected float RotXSpeed;
		protected float RotYSpeed;
		/// <summary>
		/// Set again by Reset, so the random start offset is applied once per run.
		/// </summary>
		protected bool FirstUpdate = true;
		public UVRotAffector(float rotXSpeed , float rotYSpeed , EffectNode node)
			: base(node, AFFECTORTYPE.UVRotAffector)
		{
			this.RotXSpeed = rotXSpeed;
			this.RotYSpeed = rotYSpeed;
		}

		public override void  Reset()
		{
			FirstUpdate = true;
		}
		public override void  Update(float deltaTime)
		{
			if (FirstUpdate)
			{
				if (Node.Owner.RandomStartFrame)
				{
					// Each axis gets a random offset in the range -1 to 1.
					Node.LowerLeftUV.x += Random.Range(-1.0f, 1.0f);
					Node.LowerLeftUV.y += Random.Range(-1.0f, 1.0f);
				}
				FirstUpdate = false;
			}

			Vector2 uv = Node.LowerLeftUV;
			// UVs scroll linearly. RotXSpeed 0.5 with deltaTime 0.1 moves x by 0.05.
			uv.x = uv.x + RotXSpeed * deltaTime;
			uv.y = uv.y + RotYSpeed * deltaTime;
			Node.LowerLeftUV = uv;
		}
	}
}
