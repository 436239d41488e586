/*
 * Shows a modal dialog that parses a typed duration and returns it, negated when Subtract is
 * pressed. Show blocks in ShowDialog until a valid entry closes the form, and any other way of
 * closing it returns TimeSpan.Zero.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace TimeMeasure
{
	public partial class TimeModify : Form
	{
		TimeSpan value = TimeSpan.Zero;

		private TimeModify()
		{
			InitializeComponent();
		}

		public static TimeSpan Show()
		{
			using (var form = new TimeModify())
			{
				form.ShowDialog();

				return form.value;
			}
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// The invariant "c" format is fixed, e.g. "1.02:30:00" parses as 26.5 hours.
			if (TimeSpan.TryParseExact(textBoxValue.Text, "c", CultureInfo.InvariantCulture, TimeSpanStyles.None, out this.value) == true)
			{
				this.Close();
			}
			else
			{
				MessageBox.Show("Invalid input.");
			}
		}

		private void buttonSub_Click(object sender, EventArgs e)
		{
			if (TimeSpan.TryParseExact(textBoxValue.Text, "c", CultureInfo.InvariantCulture, TimeSpanStyles.None, out this.value) == true)
			{
				this.value = this.value.Negate();
				this.Close();
			}
			else
			{
				MessageBox.Show("Invalid input. Numbers only.");
			}
		}
	}
}
