/*
 * Implementers report recording state changes for a FileAttribute, with an extra value.
 */
using System;
using Obvono.PlatformComponent;

namespace com.solredex.controls
{
    public interface IRecordStateChanged:IDisposable
    {
        void ReportState(FileAttribute p0, global::com.solredex.controls.RecordState state, object sateValue);
    }
}
