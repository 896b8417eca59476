/*
 * Holds the result of a location lookup: a success flag, coordinates in LocationWs84, and address
 * parts from country down to street.
 */
using Newtonsoft.Json;
using Obvono.TransModel;

namespace Obvono.TransModel
{
    public class LocationEventArgs
    {
        /// <summary>
        /// JsonIgnore keeps this raw object out of Newtonsoft.Json output, so it is null after a
        /// serialize and deserialize round trip.
        /// </summary>
        [JsonIgnore]
        public object SourceLocation { get; set; }

        public bool LocationedSucess { get; set; }

        public Location2D LocationWs84 { get; set; }

        public string FullAddress { get; set; }

        public string City { get; set; }

        public string CityCode { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        /// <summary>
		///省份
		/// </summary>
		public string Province { get; set; }

        /// <summary>
        ///区
        /// </summary>
        public string District { get; set; }

        /// <summary>
        /// 道路
        /// </summary>
        public string Road { get; set; }

        /// <summary>
        /// 街
        /// </summary>
        public string Street { get; set; }
    }
}
