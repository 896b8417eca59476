namespace com.solredex.controls
{
    /// <summary>
    /// The values are explicit and skip 6 and 7, so keep existing numbers when adding states.
    /// </summary>
    public enum RecordState
    {
        Stop=0,
        Prepare = 1,
        StartRecord = 2,
        Recording = 3,
        RecrodingVUE = 4,
        RecordCompleted = 5,
        Cancel = 8,
        NoRight = 9,
        Error = 10,
        // Named by the app's AudioRecorderButton; XmAudioRecorder does not report it.
        RecordTooShort = 11
    }

}
