/*
 * Windows Forms window that lists measurements read from a data directory, checks the API key with
 * the server client, marks which measurements the server already holds and uploads the ticked
 * ones. Load, Reload and Check key each end in CheckApiKeyAndMarkExisting, which sets every
 * measurement's IsOnServer to null when the key is refused, or else to whether its barcode appears
 * among the server's measurements. The grid is refreshed by hand after each of those changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarsaniaImporter
{
	public class MainForm : Form
	{
		private readonly MeasurementStorageService _storageService = new MeasurementStorageService();
		private readonly GarsaniaServerClient _serverClient = new GarsaniaServerClient();
		private List<Measurement> _measurements = new List<Measurement>();

		private TextBox txtApiKey;
		private TextBox txtDataDirectory;
		private Button btnCheckKey;
		private Button btnReload;
		private Button btnUpload;
		private Label lblKeyStatus;
		private Label lblStatus;
		private ProgressBar progressBar;
		private DataGridView grdMeasurements;

		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Settings fill the text boxes first, then the local list loads synchronously and the
		/// server check is awaited without blocking the window.
		/// </summary>
		private async void MainForm_Load( object sender, EventArgs e )
		{
			txtApiKey.Text = Program.AppSettings.ApiKey;
			txtDataDirectory.Text = Program.AppSettings.DataDirectory;

			LoadMeasurements();
			await CheckApiKeyAndMarkExisting();
		}

		private void LoadMeasurements()
		{
			Cursor = Cursors.WaitCursor;
			// A missing directory gives an empty list instead of an exception, and the status line
			// below reports which case applied. The grid is rebound to the new list on every load.
			_measurements = Directory.Exists( Program.AppSettings.DataDirectory ) ? _storageService.LoadAll( Program.AppSettings.DataDirectory ) : new List<Measurement>();
			grdMeasurements.DataSource = new BindingSource { DataSource = _measurements };
			Cursor = Cursors.Default;

			lblStatus.Text = Directory.Exists( Program.AppSettings.DataDirectory )
				? _measurements.Count + " measurements in " + Program.AppSettings.DataDirectory
				: "Data directory " + Program.AppSettings.DataDirectory + " not found";
		}

		private async Task<bool> CheckApiKeyAndMarkExisting()
		{
			lblKeyStatus.Text = "Checking API key ...";
			if ( !await _serverClient.ValidateApiKey() )
			{
				lblKeyStatus.Text = "API key not accepted";
				lblKeyStatus.ForeColor = Color.Red;
				// Null means unknown and shows as the indeterminate state of the three-state On
				// server column.
				_measurements.ForEach( x => x.IsOnServer = null );
				grdMeasurements.Refresh();
				return false;
			}

			lblKeyStatus.Text = "API key valid";
			lblKeyStatus.ForeColor = Color.Green;

			var existing = await _serverClient.LoadExistingMeasurements();
			foreach ( var measurement in _measurements )
				measurement.IsOnServer = existing.Any( x => x.Barcode == measurement.MeasurementResult.Barcode );
			grdMeasurements.Refresh();

			return true;
		}

		private async void btnCheckKey_Click( object sender, EventArgs e )
		{
			Program.AppSettings.ApiKey = txtApiKey.Text.Trim();
			Program.AppSettings.Save();

			await CheckApiKeyAndMarkExisting();
		}

		private async void btnReload_Click( object sender, EventArgs e )
		{
			Program.AppSettings.DataDirectory = txtDataDirectory.Text.Trim();
			Program.AppSettings.Save();

			LoadMeasurements();
			await CheckApiKeyAndMarkExisting();
		}

		private async void btnUpload_Click( object sender, EventArgs e )
		{
			// EndEdit pushes a checkbox edit still open in the grid into its measurement before
			// Import is read.
			grdMeasurements.EndEdit();
			var selected = _measurements.Where( x => x.Import ).ToList();
			if ( selected.Count == 0 )
			{
				MessageBox.Show( "Tick the measurements to upload in the Import column first.", "", MessageBoxButtons.OK, MessageBoxIcon.Information );
				return;
			}

			// Disabling the three buttons stops a second click from starting another upload, check
			// or reload during the awaits. The finally block re-enables them on every exit,
			// including the early return.
			btnUpload.Enabled = btnCheckKey.Enabled = btnReload.Enabled = false;
			try
			{
				if ( !await CheckApiKeyAndMarkExisting() )
				{
					MessageBox.Show( "The API key was not accepted by the server, nothing was uploaded.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					return;
				}

				progressBar.Maximum = selected.Count;
				progressBar.Value = 0;
				foreach ( var measurement in selected )
				{
					// progressBar.Value counts the uploads already done, so the first item reads
					// "1 of N".
					lblStatus.Text = "Uploading " + measurement.Barcode + " (" + ( progressBar.Value + 1 ) + " of " + selected.Count + ") ...";
					await _serverClient.UploadMeasurement( measurement );
					progressBar.Value++;
				}

				// Success is judged by reloading the server list, not by the upload calls. Only
				// measurements whose barcode now appears there are unticked, so one that is still
				// missing stays ticked for another try. For example, 3 selected and 2 found gives
				// "2 of 3 measurements uploaded" with a warning icon.
				await CheckApiKeyAndMarkExisting();
				var uploaded = selected.Where( x => x.IsOnServer == true ).ToList();
				uploaded.ForEach( x => x.Import = false );
				grdMeasurements.Refresh();

				lblStatus.Text = uploaded.Count + " of " + selected.Count + " measurements uploaded";
				MessageBox.Show( lblStatus.Text + ".", "", MessageBoxButtons.OK, uploaded.Count == selected.Count ? MessageBoxIcon.Information : MessageBoxIcon.Warning );
			}
			finally
			{
				btnUpload.Enabled = btnCheckKey.Enabled = btnReload.Enabled = true;
			}
		}

		/// <summary>
		/// Commits a checkbox change at once; otherwise the grid holds the click as an uncommitted
		/// edit until the cell loses focus.
		/// </summary>
		private void grdMeasurements_CurrentCellDirtyStateChanged( object sender, EventArgs e )
		{
			if ( grdMeasurements.IsCurrentCellDirty )
				grdMeasurements.CommitEdit( DataGridViewDataErrorContexts.Commit );
		}

		/// <summary>
		/// AutoGenerateColumns is off, so only the six listed columns bind, by DataPropertyName,
		/// and only Import is editable. The grid is added before the panels because WinForms docks
		/// the last-added control first, which leaves the Fill grid the space between the two
		/// docked panels.
		/// </summary>
		private void InitializeComponent()
		{
			var pnlTop = new Panel { Dock = DockStyle.Top, Height = 72 };
			var pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 44, Padding = new Padding( 9 ) };

			txtApiKey = new TextBox { Location = new Point( 110, 10 ), Width = 360 };
			btnCheckKey = new Button { Text = "Check key", Location = new Point( 480, 8 ), Width = 100 };
			lblKeyStatus = new Label { Location = new Point( 590, 12 ), AutoSize = true };
			txtDataDirectory = new TextBox { Location = new Point( 110, 40 ), Width = 360 };
			btnReload = new Button { Text = "Reload", Location = new Point( 480, 38 ), Width = 100 };
			pnlTop.Controls.AddRange( new Control[]
			{
				new Label { Text = "API key:", Location = new Point( 10, 13 ), AutoSize = true },
				txtApiKey, btnCheckKey, lblKeyStatus,
				new Label { Text = "Data directory:", Location = new Point( 10, 43 ), AutoSize = true },
				txtDataDirectory, btnReload
			} );

			progressBar = new ProgressBar { Location = new Point( 10, 12 ), Width = 200, Height = 20 };
			lblStatus = new Label { Location = new Point( 220, 15 ), AutoSize = true };
			btnUpload = new Button { Text = "Upload selected", Width = 130, Dock = DockStyle.Right };
			pnlBottom.Controls.AddRange( new Control[] { progressBar, lblStatus, btnUpload } );

			grdMeasurements = new DataGridView
			{
				Dock = DockStyle.Fill,
				AutoGenerateColumns = false,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				RowHeadersVisible = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
			};
			grdMeasurements.Columns.AddRange( new DataGridViewColumn[]
			{
				new DataGridViewTextBoxColumn { DataPropertyName = "Barcode", HeaderText = "Barcode", ReadOnly = true },
				new DataGridViewTextBoxColumn { DataPropertyName = "SampleCode", HeaderText = "Sample code", ReadOnly = true },
				new DataGridViewCheckBoxColumn { DataPropertyName = "IsApproved", HeaderText = "Approved", ReadOnly = true },
				new DataGridViewTextBoxColumn { DataPropertyName = "AnalyzedDate", HeaderText = "Analysed", ReadOnly = true },
				new DataGridViewCheckBoxColumn { DataPropertyName = "IsOnServer", HeaderText = "On server", ReadOnly = true, ThreeState = true },
				new DataGridViewCheckBoxColumn { DataPropertyName = "Import", HeaderText = "Import" }
			} );

			btnCheckKey.Click += btnCheckKey_Click;
			btnReload.Click += btnReload_Click;
			btnUpload.Click += btnUpload_Click;
			grdMeasurements.CurrentCellDirtyStateChanged += grdMeasurements_CurrentCellDirtyStateChanged;
			Load += MainForm_Load;

			Text = "Garsania Importer";
			ClientSize = new Size( 790, 500 );
			MinimumSize = new Size( 640, 300 );
			Controls.Add( grdMeasurements );
			Controls.Add( pnlTop );
			Controls.Add( pnlBottom );
		}
	}
}
