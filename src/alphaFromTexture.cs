/*
 * Post-effect for a scene transition. BackUpCurScene arms a snapshot; the next OnRenderImage
 * copies the frame into a screen-sized temporary texture and blanks the camera's culling mask. The
 * following Update then disables the camera and raises mReadyEvent. StartSwitch re-enables this
 * camera and plays the sceneswitchani animation, during which each frame draws the snapshot
 * through the material using alphatexture and the UV offset and scale. SwitchEnd releases the
 * texture, destroys this object and turns the UI camera back on.
 */
using UnityEngine;
using ObneTra;

public class alphaFromTexture : PostEffectsBase
{
     public Shader mshader;
    private Material material;
     public Vector2 uvofst;
     public Texture alphatexture;
     public RenderTexture tmptexture;
     public float uvscale =1;
    /// <summary>
    /// 0 means idle, 1 means a snapshot is requested, and 2 means the snapshot has been taken and
    /// Update has yet to handle it.
    /// </summary>
    private byte doBackup = 0;


    public delegate void OnBackUpReady();
    public event OnBackUpReady mReadyEvent;


    public override  bool CheckResources()
    {
         CheckSupport(false);

         material = CheckShaderAndCreateMaterial(mshader, material);

        if (!isSupported)
            ReportAutoDisable();
         return isSupported;
    }
    
    public void BackUpCurScene()
    {
        doBackup = 1;

            Camera mycamera = gameObject.GetComponent<Camera>();

            Camera ref_camera = Camera.mainCamera;

            // Copying the main camera gives the same view; depth-only clearing and equal depth
            // keep the main image visible beneath.
            mycamera.CopyFrom(ref_camera);

            mycamera.clearFlags = CameraClearFlags.Depth;
            mycamera.enabled = true;
            mycamera.depth = ref_camera.depth;


            if (tmptexture == null)
            {
                // Allocated at the current screen size with no depth buffer; SwitchEnd returns it
                // to the pool.
                tmptexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);
            }
                
        
    }
    public void StartSwitch()
    {
        UIManager.Instance.UICamera.enabled = false;

        Camera mycamera = gameObject.GetComponent<Camera>();
        mycamera.enabled = true;
        mycamera.isOrthoGraphic = false;

        gameObject.GetComponent<Animation>().Play("sceneswitchani");
    }

    void OnGUI( )
    {
        if (GUI.Button(new Rect(0, 0, 100, 20), "back"))
        {
            BackUpCurScene();
        }
        if (GUI.Button(new Rect(0, 30, 100, 20), "switch"))
        {
            StartSwitch();
        }
    }


    //设置过渡动画完毕
    void SwitchEnd()
    {
        // The temporary texture is released before this object is destroyed, so it goes back to
        // Unity's pool.
        if (tmptexture != null)
        {
            RenderTexture.ReleaseTemporary(tmptexture);
            tmptexture = null;
        }

       GameObject ob = gameObject;
       Camera mycamera = ob.GetComponent<Camera>();
       mycamera.enabled = false;

       Destroy(ob);
       // Restores the UI camera that StartSwitch disabled.
       UIManager.Instance.UICamera.enabled = true;
       
    }

    void Update()
    {
        // Runs one frame after the snapshot; disabling the camera stops rendering until
        // StartSwitch turns it on again.
        if ( doBackup == 2 )
        {
            doBackup = 0;
            Camera mycamera = gameObject.GetComponent<Camera>();
            mycamera.enabled = false;
            if (mReadyEvent != null)
            {
                mReadyEvent();
            }
        }
    }




    void OnRenderImage(RenderTexture source,RenderTexture destination )
     {
         // Without support or an alpha texture the frame passes through unchanged, even while a
         // snapshot is requested.
         if ( CheckResources() == false || alphatexture == null )
         {
             Graphics.Blit(source, destination); 
             return;
         }

         if (doBackup == 1)
         {
             if (tmptexture == null)
             {
                 BackUpCurScene();
             }

             Graphics.Blit(source, tmptexture);
             Graphics.Blit(source, destination);
             // A culling mask of 0 makes this camera render no objects from now on.
             Camera.current.cullingMask = 0;
             doBackup = 2;

             return;
         }



         material.SetFloat("_uoffset", uvofst.x);
         material.SetFloat("_voffset", uvofst.y);
         material.SetFloat("_uvscale",uvscale);
         
         material.SetTexture("_AlphaTex", alphatexture);
         // Draws the stored snapshot, not the current frame, through the alpha material.
         Graphics.Blit(tmptexture, destination, material);


     }
}
