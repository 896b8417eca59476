/*
 * Implementers report audio playback state changes for a string key, with an extra value.
 */
using System;

namespace com.solredex.controls
{
    /// <summary>
    /// 语音播放状态变更。谁播放语音，就需要实现本接口
    /// </summary>
    public interface IAudioStateChanged:IDisposable
    {
        void ReportState(string p0, global::com.solredex.controls.AudioState state, object sateValue);
    }
}
