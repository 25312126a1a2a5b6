/*
 * Lists the named choices for corner and side styles, bucket colours, cell font colours and
 * work-order schedule states, grouped as nested enums inside one class.
 */
namespace AutoWeighingSystem.UserControls
{
	public class uc
	{
		public enum UserControlStyles
		{
			NoCorner,
			RightDownCorner,
			RightUpCorner,
			LeftDownCorner,
			LeftUpCorner,
			LeftSide,
			RightSide,
			UpSide,
			DownSide,
			NoCornerCenter,
			Default
		}

		public enum BucketsColor
		{
			Default,
			Red,
			Blue
		}

		public enum CellFontColor
		{
			White,
			Green,
			Red,
			Black
		}

		public enum WoScheduleColor
		{
			Finished,
			Running,
			Waiting
		}
	}
}
