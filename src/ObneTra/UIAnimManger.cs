/*
 * Lazily created singleton that starts or restarts a LabelFlash on any GameObject carrying a
 * UILabel.
 */
using UnityEngine;

namespace ObneTra
{
    public class UIAnimManger
    {
        private static UIAnimManger m_self=null;
        public UIAnimManger(){}
        public static UIAnimManger Instance
        {
            get 
            {
                if(m_self==null)
                    m_self=new UIAnimManger();
                return m_self;
            }
        }
        /// <summary>
        /// Objects without a UILabel are ignored. An existing LabelFlash is restarted with the new
        /// color and text, and originalColor is ignored. Otherwise a new one is added, and black
        /// counts as no original color, which keeps the label color captured when the component
        /// woke.
        /// </summary>
        public void FlashLabel(GameObject obj, string overFlashText, Color flashColor, Color32 originalColor)
        {
            if (obj.GetComponent<UILabel>() == null)
            {
                return;
            }
            LabelFlash lf = obj.GetComponent<LabelFlash>();
            if (lf != null)
            {
                lf.Reset(flashColor, overFlashText);
            }
            else
            {
                LabelFlash lf2 = obj.AddComponent<LabelFlash>();
                if (originalColor != Color.black)
                {
                    lf2.mOrgColor = originalColor;
                }
                lf2.mChangeText = overFlashText;
                lf2.mFlashColor = flashColor;
                lf2.mIsStart = true;
            }
        }
        public void FlashLabel(GameObject obj, string overFlashText, Color flashColor)
        {
            // Passing black keeps the label's own color as the color to return to.
            FlashLabel(obj, overFlashText, flashColor, Color.black);
        }
    }
}
