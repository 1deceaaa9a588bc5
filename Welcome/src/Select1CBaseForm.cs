using System.Collections.Generic;
using System.Windows.Forms;

namespace Cleverence.CheckUpdate
{
	/// <summary>
	/// Lets the user choose one of the registered 1C bases; the first one is chosen at the start.
	/// </summary>
	public partial class Select1CBaseForm : Form
	{
		public Select1CBaseForm(List<OneCBase> bases)
		{
			InitializeComponent();
			basesList.DisplayMember = "Name";
			basesList.Items.AddRange(bases.ToArray());
			basesList.SelectedIndex = 0;
		}

		public OneCBase SelectedBase
		{
			get { return (OneCBase)basesList.SelectedItem; }
		}
	}
}
