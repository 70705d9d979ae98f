using App.Reflection;
using static TalbeVik.Api.Input;
using TalbeVik.DTO;
using TalbeVik.DTO.Legacy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Input = TalbeVik.DTO.Legacy.Input;

namespace App.Reflection
{
	internal static class InputConverter
	{
		public static IVectorTransform SourceTransform { get; set; }

		public static IVectorTransform OffsetTransform { get; set; }

		public static Scaler ActiveScaler { get; set; }

		/// <summary>
		/// Both pointer fields go through the same scaler and offset, so the mouse and touch
		/// positions stay in one coordinate space. The input is changed in place and also returned.
		/// </summary>
		public static Input NormalizeInput(Input input, bool precise = false)
		{
			input.MousePosition = ApplyOffset(DataTransforms.Apply(input.MousePosition, Constants.FIELDS.SCALER), precise);
			input.TouchPosition = ApplyOffset(DataTransforms.Apply(input.TouchPosition, Constants.FIELDS.SCALER), precise);
			return input;
		}

		private static Vector2 ApplyOffset(Vector2 position, bool precise)
		{
			// Precise mode subtracts the offset as is. Otherwise it is scaled by 1.75. With
			// XOffset 10, x 100 becomes 90 or 82.5.
			if (precise)
			{
				return new Vector2(position.x - OffsetTransform.XOffset, position.y - OffsetTransform.YOffset);
			}
			else
			{
				return new Vector2(position.x - OffsetTransform.XOffset * 1.75f, position.y - OffsetTransform.YOffset * 1.75f);
			}
		}
	}
}
