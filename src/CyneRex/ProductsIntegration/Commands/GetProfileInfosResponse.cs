/*
 * One page of profile infos together with a separate total count, both fixed at construction.
 */
using CyneRex.ProductsIntegration.Abstracts;

namespace CyneRex.ProductsIntegration.Commands
{
	public class GetProfileInfosResponse : ICommandResponse
   {
      public ProfileInfo[] Profiles { get; }
      public int TotalCount { get; }

      public GetProfileInfosResponse(ProfileInfo[] profiles, int totalCount)
      {
         Profiles = profiles;
         TotalCount = totalCount;
      }
   }

	public class ProfileInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string FolderId { get; set; }
		public string FolderName { get; set; }

		/// <summary>
		/// Example: Name "Shop" and Id "7" give "Shop (7 )"; a blank name gives "7", and a blank
		/// name with a null Id gives an empty string.
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrWhiteSpace(Name))
				return Name + " (" + Id + " )";
			else
				return Id ?? "";
		}
	}
}
