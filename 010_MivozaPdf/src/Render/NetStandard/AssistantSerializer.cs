namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// A plain pair of doubles; the constructor maps point to InsertEditor and winding to
	/// DeployAspect.
	/// </summary>
	class AssistantSerializer
	{
		private double insertEditor;
		private double deployAspect;

		internal AssistantSerializer() 
		{
		}

		internal AssistantSerializer(double point, double winding)
		{
			insertEditor = point;
			deployAspect = winding;
		}

		internal double InsertEditor { get { return insertEditor; } set { insertEditor = value; } }
		internal double DeployAspect { get { return deployAspect; } set { deployAspect = value; } }
	}
}
