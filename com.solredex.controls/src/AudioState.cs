namespace com.solredex.controls
{
    /// <summary>
    /// 播放语音文件的状态
    /// </summary>
    public enum AudioState
    {
        /// <summary>
        /// Error is fixed at 10, leaving a gap after PlayCompleted; keep existing numbers.
        /// </summary>
        Stop = 0,
        Start = 1,
        Downloading = 2,
        Preparing = 3,
        Playing = 4,
        PlayCompleted = 5,
        Error = 10,
        // States the app's listeners name; XmAudioPlayer reports none of them.
        Paused = 11,
        Prepared = 12,
        Reseted = 13,
        Cancaled = 14,
    }

  
}
