using DevExpress.Skins.XtraForm;

namespace CyneRex.ProjectMaker
{
	/// <summary>
	/// Класс отвечает за отрисовку шаблона формы DevExpress
	/// </summary>
	public class FormPainterEx : FormPainter
	{
		/// <summary>
		/// Returning false stops the base painter from drawing the form's caption.
		/// </summary>
		protected override bool IsDrawCaption {
			get { return false; }
		}
	}
}
