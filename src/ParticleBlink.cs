/*
 * Cycles this renderer's _TintColor through blinkColor, one entry per blinkFrameTime seconds,
 * starting at once or after startBlinkTime.
 */
using UnityEngine;

/// <summary>
/// 颜色渐变之间的贴图闪烁
/// 即在每个颜色的渐变中，在开始颜色之后插入一个颜色
/// 进行闪烁（插入的颜色作为了一个区间段，否则动画会显示不正确）
/// 
/// 此脚本依靠美术需求创建。
/// </summary>
public class ParticleBlink : MonoBehaviour
{
    // 开始闪烁时间（0 为当前开启闪烁）
    public float startBlinkTime = 0;

    // 闪烁一次颜色变化间隔时间
    public float blinkFrameTime = 0.02f;

    // 用于闪烁的颜色
    public Color[] blinkColor = new Color[]
    {
        new Color(1,1,1,0),
        new Color(1,1,1,1)
    };


    // 贴图对象
    private Material m_Material;

    // 计时器
    private float m_BlinkLifeTime;

    // 判断是否颜色开始变化
    private bool m_IsStartBlink;

    // 当前小标
    private int m_BlinkColorIndex;

    void Start()
    {
        // Renderer.material gives this renderer its own material, so the tint changes affect no
        // other object.
        m_Material = this.GetComponent<Renderer>().material;

        m_BlinkLifeTime = 0;
        if (startBlinkTime > 0)
        {
            m_IsStartBlink = false;
            Invoke("StartBlink", startBlinkTime);
        }
        else
        {
            m_IsStartBlink = true;
        }
    }

    void Update()
    {
        if (m_IsStartBlink)
        {
            UpdateColor();
        }
    }

    // 更改颜色
    private void UpdateColor()
    {
        if (blinkColor == null || blinkColor.Length <= 0)
        {
            return;
        }

        m_BlinkLifeTime += Time.deltaTime;

        // With the defaults, the tint alternates between transparent and opaque white every 0.02
        // s. The timer is zeroed, not reduced, so time past blinkFrameTime is dropped and each
        // step lasts at least one frame.
        if (m_BlinkLifeTime >= blinkFrameTime)
        {
            m_BlinkLifeTime = 0;
            m_Material.SetColor("_TintColor", blinkColor[m_BlinkColorIndex]);
            m_BlinkColorIndex++;

            if (m_BlinkColorIndex >= blinkColor.Length)
            {
                m_BlinkColorIndex = 0;
            }
        }
    }

    // 开始计时器闪烁
    private void StartBlink()
    {
        m_IsStartBlink = true;
    }

    // The material copy made in Start goes with this object.
    void OnDestroy()
    {
        Destroy(m_Material);
    }
}
