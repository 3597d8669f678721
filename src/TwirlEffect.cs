/*
 * A camera image effect that also runs in the editor. Every rendered frame passes through
 * OnRenderImage and is blitted through a material built from shader, with a rotation matrix, the
 * center and radius, and the angle in radians as parameters. Start turns the component off when
 * image effects or the shader are unsupported. OnDisable destroys the material, and the lazy
 * getter rebuilds it on next use.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

[ExecuteInEditMode]
public class TwirlEffect : MonoBehaviour{
    public Shader shader;
    private Material m_Material;
    public Vector2 radius=new Vector2(0.3f,0.3f);
    
    [Range(0f,1000f)]
    public float angle=50f;
    public Vector2 center=new Vector2(0.5f,0.5f);

    private void OnRenderImage(RenderTexture source,RenderTexture destination)
    {
        RenderDistortion(material,source,destination,angle,center,radius);
    }

    public void RenderDistortion(Material material,RenderTexture source,RenderTexture destination,float angle,Vector2 center,Vector2 radius)
    {
        // A negative texel height means the source is stored upside down. Mirroring center.y and
        // reversing the angle keeps the twirl looking the same.
        if(source.texelSize.y<0f){
            center.y=1f-center.y;
            angle=-angle;
        }
        // Rotates about z by angle degrees. The angle is also sent in radians, so 50 becomes about
        // 0.873.
        Matrix4x4 rotationMatrix=Matrix4x4.TRS(Vector3.zero,Quaternion.Euler(0f,0f,angle),Vector3.one);
        material.SetMatrix("_RotationMatrix",rotationMatrix);
        material.SetVector("_CenterRadius",new Vector4(center.x,center.y,radius.x,radius.y));
        material.SetFloat("_Angle",angle*Mathf.Deg2Rad);
        Graphics.Blit(source,destination,material);
    }

    private void Start()
    {
        if(!SystemInfo.supportsImageEffects){
            enabled=false;
            return;
        }
        if(!shader||!shader.isSupported){
            enabled=false;
        }
    }

    protected Material material{
        get{
            if(m_Material==null){
                m_Material=new Material(shader);
                // HideAndDontSave keeps the material out of the hierarchy and out of saved scenes,
                // so it has to be destroyed by hand.
                m_Material.hideFlags=HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if(m_Material){
            // DestroyImmediate also works in edit mode, where this component runs.
            DestroyImmediate(m_Material);
        }
    }
}
