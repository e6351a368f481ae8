/*
 * Draws an on-screen debug panel of memory use and frame rate, plus a button that toggles an ad
 * state flag. Update samples allocated, reserved and Mono memory every frame but rebuilds the
 * display strings only about four times a second. OnGUI draws those strings together with the text
 * from the assigned FrameRecordService.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class RomRecordService : MonoBehaviour
{
    private float m_updateRate = 4.0f;  // 4 updates per sec.
    private readonly string m_memoryStringFormat = "0.0";
    public GUISkin _Skin;



    public float AllocatedRam
    {
        get
        {
            return m_allocatedRam;
        }
    }

    public float ReservedRam
    {
        get
        {
            return m_reservedRam;
        }
    }

    public float MonoRam
    {
        get
        {
            return m_monoRam;
        }
    }

    public FrameRecordService _FrameRecordService;
    private string m_allocatedSystemMemorySizeText;
    private string m_reservedSystemMemorySizeText;
    private string m_monoSystemMemorySizeText;
    private float m_deltaTime;
    private float m_allocatedRam;
    private float m_reservedRam;
    private float m_monoRam;




    void Update()
    {
        m_deltaTime += Time.unscaledDeltaTime;
        // Profiler byte counts divided by 1024*1024 give megabytes; 52428800 bytes reads as 50.0.
        this.m_allocatedRam = Profiler.GetTotalAllocatedMemoryLong() / (1024f * 1024f);
        this.m_reservedRam = Profiler.GetTotalReservedMemoryLong() / (1024f * 1024f);
        this.m_monoRam = Profiler.GetMonoUsedSizeLong() / (1024f * 1024f);
        // Text is rebuilt once the accumulated unscaled time exceeds 0.25 s, and then the
        // accumulator resets.
        if (m_deltaTime > 1f / m_updateRate)
        {
            m_allocatedSystemMemorySizeText = RamFloatString.ToStringNonAlloc(this.AllocatedRam, this.m_memoryStringFormat);
            m_reservedSystemMemorySizeText = RamFloatString.ToStringNonAlloc(this.ReservedRam, this.m_memoryStringFormat);
            m_monoSystemMemorySizeText = RamFloatString.ToStringNonAlloc(this.MonoRam, this.m_memoryStringFormat);
            m_deltaTime = 0f;
        }
    }
    private void Awake()
    {
        Init();
    }

    void Init()
    {
        // RamFloatString is initialised again unless its range already covers -1000 to 16384, so
        // the megabyte values can be formatted.
        if (!RamFloatString.Inited || RamFloatString.MinValue > -1000f || RamFloatString.MaxValue < 16384f)
        {
            RamFloatString.Init(-1001f, 16386f, 1);
        }
        _adStateinfo = "广告状态：关";
        _adisopen = false;
    }

    string _adStateinfo;
    bool _adisopen;

    void OnGUI()
    {

       
        GUI.skin = _Skin;
        GUILayout.Box("总预留内存\n" + m_reservedSystemMemorySizeText + "\n已经分配内存\n" + m_allocatedSystemMemorySizeText + "\nMono内存\n" + m_monoSystemMemorySizeText);
        GUILayout.Box(_FrameRecordService.strFPSValue);

        // A 300x70 button centred at the top of the screen; each click flips the flag and its
        // label.
        if (GUI.Button(new Rect( Screen.width/2-150,0,300,70),_adStateinfo))
        {
            Debug.Log("点击");
            ChangeState(!_adisopen);
        }
        
    }

    void ChangeState(bool _isopen)
    {
        _adisopen = _isopen;
        FlashState();
        // The label is updated before ADMgr.SetAdState is called; the flag itself is not passed.
        MonoSingleton<ADMgr>.Instance.SetAdState();

    }

    void FlashState()
    {
        _adStateinfo = _adisopen ? "广告状态：开" : "广告状态：关";
    }



}
