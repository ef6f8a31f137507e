/*
 * Value-type model holding an Id, Name, Description and optional parent model.
 */
namespace JalveLix
{
	public struct HelpCenterViewModel : IViewModel
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public IViewModel ParentModel;

		public HelpCenterViewModel (long id, string name, string description)
		{
			this = new HelpCenterViewModel ();
			Id = id;
			Name = name;
			Description = description;
		}

		public HelpCenterViewModel (CategoryModel categoryModel, IViewModel parentModel) {
			// Zeroing first means a null categoryModel yields Id 0 with null Name and Description,
			// while ParentModel is still set.
			this = new HelpCenterViewModel();
			if (categoryModel != null) {
				Id = categoryModel.id;
				Name = categoryModel.name;
				Description = categoryModel.description;
			}

			ParentModel = parentModel;
		}
	}
}
