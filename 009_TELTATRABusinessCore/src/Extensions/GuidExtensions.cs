/*
 * Checks and sets the version digit, and for version 4 also the variant digit, of a Guid through
 * its 32-digit "N" string form. The static constructor maps each of versions 1 to 5 to the string
 * positions that must hold certain hex digits. IsVersion rejects the empty Guid and then requires
 * every listed position to hold an allowed digit. ToVersion4 overwrites those positions with the
 * first allowed digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRA.BusinessCore.Extensions
{
	public static class GuidExtensions
	{
		private static readonly Dictionary<int, Dictionary<int, char[]>> Markers = new Dictionary<int, Dictionary<int, char[]>>();

		static GuidExtensions()
		{
			var digits = new Dictionary<int, char[]>();

			var v3 = new Dictionary<int, char[]>
			{
				{ 12, new[] { '3' } }
			};

			var v4 = new Dictionary<int, char[]>
			{
				{ 12, new[] { '4' } },
				{ 16, new[] { '8', '9', 'A', 'B' } }
			};

			Markers.Add(1, new Dictionary<int, char[]> { { 12, new[] { '1' } } });
			Markers.Add(2, new Dictionary<int, char[]> { { 12, new[] { '2' } } });
			Markers.Add(3, v3);
			Markers.Add(4, v4);
			Markers.Add(5, new Dictionary<int, char[]> { { 12, new[] { '5' } } });
		}

		public static bool IsEmpty(this Guid id)
		{
			return id.Equals(Guid.Empty);
		}

		public static bool IsVersion(this Guid id, int versionNumber)
		{
			// Empty guids are never valid
			if (id.IsEmpty())
			{
				return false;
			}

			// Versions outside 1 to 5 have no entry, so this indexer throws KeyNotFoundException
			// for them.
			var markerSet = GuidExtensions.Markers[versionNumber];
			// "N" formatting yields lowercase hex, and it is upper-cased here to match the 'A' and
			// 'B' in the version 4 variant set.
			var guidString = id.ToString("N").ToUpperInvariant();

			// Verify the version number and variant bits.
			var valid = markerSet.All(o => ((char[]) o.Value).Contains(guidString[o.Key]));

			return valid;
		}

		public static bool IsVersion3(this Guid id)
		{
			// Empty guids are never valid
			return !id.IsEmpty() && id.IsVersion(3);
		}

		public static bool IsVersion4(this Guid id)
		{
			// Empty guids are never valid
			return !id.IsEmpty() && id.IsVersion(4);
		}

		public static Guid ToVersion4(this Guid id)
		{
			var chars = id.ToString("N").ToCharArray();
			var markers = GuidExtensions.Markers[4];
			foreach (var key in markers.Keys)
				chars[key] = markers[key][0];
			return Guid.Parse(new string(chars));
		}
	}
}
