using System;
using System.Collections.Generic;
using Obvono.Enums;
using Obvono.TransModel;

namespace Obvono.Shared
{
    /// <summary>
    /// A row of the nearby / followed tasks lists (cached as JSON between visits).
    /// </summary>
    public class LNearByTask
    {
        /// <summary>
        /// Publisher's id.
        /// </summary>
        public long ObvoNoId { get; set; }
        public string NickName { get; set; }
        public int Age { get; set; }
        public ESex Sex { get; set; }
        public string HeadImg { get; set; }
        public bool Certificate { get; set; }

        /// <summary>
        /// Publisher's position and its distance text from here.
        /// </summary>
        public Location2D Location { get; set; }
        public string Distance { get; set; }

        public string TaskId { get; set; }

        /// <summary>
        /// Reward in cents.
        /// </summary>
        public int Amount { get; set; }
        public HelperNum HelperNum { get; set; }
        public string HelpNumStr { get; set; }
        public string ClassifyStr { get; set; }

        /// <summary>
        /// State as display text (ETaskState.ToStr()).
        /// </summary>
        public string TaskState { get; set; }

        public string HelpSegmentText { get; set; }
        public List<string> HelpSegmentImage { get; set; }
        public string HelpSegmentVoice { get; set; }
        public string HelpSegmentVoiceUrl { get; set; }

        public Location2D TaskLocation { get; set; }
        public string TaskLocationStr { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// Publish time as "online time" text.
        /// </summary>
        public string PubTime { get; set; }
        public int Hits { get; set; }
    }
}
