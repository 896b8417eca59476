/*
 * Event data holding a file attribute and a recorded duration, stored unchanged as public fields.
 */
using System;

namespace com.solredex {

    public class HelpmeAudioEventArgs : EventArgs {
        public Obvono.PlatformComponent.FileAttribute File;
        public double recorderseconds;
        public HelpmeAudioEventArgs(Obvono.PlatformComponent.FileAttribute file, double recorderseconds) {
            File = file;
            // The parameter shadows the field here, so this. selects the field.
            this.recorderseconds = recorderseconds;
        }
    }
}
