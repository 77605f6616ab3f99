/*
 * Identifies an integration profile by profile and workspace id, converts it to and from JSON with
 * default serializer options, and compares by value. Equality needs the same ProfileId and treats
 * a blank workspace and Guid.Empty as one value; the hash uses ProfileId alone so it agrees with
 * that rule.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyneRex.ProductsIntegration.Abstracts
{
	public class IntegrationProfileId : IEquatable<IntegrationProfileId>
	{
		public string ProfileId
		{
			get; set;
		}
		public string WorkspaceId
		{
			get; set;
		}
		public string ToJson()
		{
			return JsonSerializer.Serialize(this);
		}

		public static IntegrationProfileId? FromJson(string? value)
		{
			// Blank or whitespace text yields null instead of reaching the serializer, which
			// throws on empty input.
			if (string.IsNullOrWhiteSpace(value)) return null;
			return JsonSerializer.Deserialize<IntegrationProfileId>(value);
		}
		public override bool Equals(object? obj)
		{
			return Equals(obj as IntegrationProfileId);
		}

		// Equal ids always share their ProfileId, whatever form their workspace takes.
		public override int GetHashCode() => ProfileId?.GetHashCode() ?? 0;

		public bool Equals(IntegrationProfileId? other)
		{
			if (other is null) return false;
			if (ReferenceEquals(this, other)) return true;
			if (ProfileId != other.ProfileId) return false;

			// Example: a null WorkspaceId on one side and Guid.Empty text on the other both become
			// empty, so the ids are equal.
			var leftWorkspaceId = string.IsNullOrWhiteSpace(WorkspaceId) ? string.Empty : WorkspaceId;
			if (Guid.TryParse(WorkspaceId, out var leftGuid))
			{
				if (leftGuid == Guid.Empty) leftWorkspaceId = string.Empty;
			}
			var rightWorkspaceId = string.IsNullOrWhiteSpace(other.WorkspaceId) ? string.Empty : other.WorkspaceId;
			if (Guid.TryParse(other.WorkspaceId, out var rightGuid)) //Просто для того, чтобы при ToJson в левом и новом правом ключе Guid оказывался одинакового вида
			{
				if (rightGuid == Guid.Empty) rightWorkspaceId = string.Empty;
			}

			return leftWorkspaceId == rightWorkspaceId;
		}

		#region ==, != Operators

		/// <summary>
		/// Two nulls are equal and a null left side against a non-null right is not; every other
		/// case goes to Equals, which handles a null right side.
		/// </summary>
		public static bool operator ==(IntegrationProfileId? p1, IntegrationProfileId? p2)
		{
			if (p1 is null)
			{
				return p2 is null;
			}
			else return p1.Equals(p2);
		}

		public static bool operator !=(IntegrationProfileId? p1, IntegrationProfileId? p2)
		{
			return !(p1 == p2);
		}
		#endregion
	}
}
