namespace Cymera
{
    partial class SkyWindow
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.commandsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panToScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lockToScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.swapEastWestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useStaticTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useStaticTimeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.placeFOVIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.placeFOVIndicatorOnScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fieldOfViewSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keepUpObjectsMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeSkyViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.constellationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openClustersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.planetaryNebulaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.globularClustersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.galaxiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nebulaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solarSystemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.equatorialGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.altAzGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.futureCalibrationPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asteroidsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cometsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomPreviousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom1ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.magnitudesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.starsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deepSkyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deepSkyMinimumSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cometMagnitudeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asteroidMagnitudeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orbitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cometSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchForCometToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadAsteroidsFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asteroidSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchForAsteroidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackOrbitsByPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpAboutOrbitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBAltitude = new System.Windows.Forms.Label();
            this.SkyTimer = new System.Windows.Forms.Timer(this.components);
            this.BakWorker = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.commandsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.magnitudesToolStripMenuItem,
            this.orbitsToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.refreshToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(700, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // commandsToolStripMenuItem
            // 
            this.commandsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshDisplayToolStripMenuItem,
            this.panToScopeToolStripMenuItem,
            this.lockToScopeToolStripMenuItem,
            this.swapEastWestToolStripMenuItem,
            this.useStaticTimeToolStripMenuItem,
            this.useStaticTimeToolStripMenuItem1,
            this.placeFOVIndicatorToolStripMenuItem,
            this.placeFOVIndicatorOnScopeToolStripMenuItem,
            this.fieldOfViewSetupToolStripMenuItem,
            this.keepUpObjectsMenuToolStripMenuItem,
            this.closeSkyViewToolStripMenuItem});
            this.commandsToolStripMenuItem.Name = "commandsToolStripMenuItem";
            this.commandsToolStripMenuItem.Text = "&Commands";
            // 
            // refreshDisplayToolStripMenuItem
            // 
            this.refreshDisplayToolStripMenuItem.Name = "refreshDisplayToolStripMenuItem";
            this.refreshDisplayToolStripMenuItem.Text = "Refresh Display";
            this.refreshDisplayToolStripMenuItem.Click += new System.EventHandler(this.refreshDisplayToolStripMenuItem_Click);
            // 
            // panToScopeToolStripMenuItem
            // 
            this.panToScopeToolStripMenuItem.Name = "panToScopeToolStripMenuItem";
            this.panToScopeToolStripMenuItem.Text = "Pan to Scope";
            this.panToScopeToolStripMenuItem.Click += new System.EventHandler(this.panToScopeToolStripMenuItem_Click);
            // 
            // lockToScopeToolStripMenuItem
            // 
            this.lockToScopeToolStripMenuItem.Name = "lockToScopeToolStripMenuItem";
            this.lockToScopeToolStripMenuItem.Text = "Lock to Scope";
            this.lockToScopeToolStripMenuItem.Click += new System.EventHandler(this.lockToScopeToolStripMenuItem_Click);
            // 
            // swapEastWestToolStripMenuItem
            // 
            this.swapEastWestToolStripMenuItem.Name = "swapEastWestToolStripMenuItem";
            this.swapEastWestToolStripMenuItem.Text = "Swap East/West";
            this.swapEastWestToolStripMenuItem.Click += new System.EventHandler(this.swapEastWestToolStripMenuItem_Click);
            // 
            // useStaticTimeToolStripMenuItem
            // 
            this.useStaticTimeToolStripMenuItem.Checked = true;
            this.useStaticTimeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useStaticTimeToolStripMenuItem.Name = "useStaticTimeToolStripMenuItem";
            this.useStaticTimeToolStripMenuItem.Text = "Use System Time";
            this.useStaticTimeToolStripMenuItem.Click += new System.EventHandler(this.useStaticTimeToolStripMenuItem_Click);
            // 
            // useStaticTimeToolStripMenuItem1
            // 
            this.useStaticTimeToolStripMenuItem1.Name = "useStaticTimeToolStripMenuItem1";
            this.useStaticTimeToolStripMenuItem1.Text = "Use Static Time...";
            this.useStaticTimeToolStripMenuItem1.Click += new System.EventHandler(this.useStaticTimeToolStripMenuItem1_Click);
            // 
            // placeFOVIndicatorToolStripMenuItem
            // 
            this.placeFOVIndicatorToolStripMenuItem.Name = "placeFOVIndicatorToolStripMenuItem";
            this.placeFOVIndicatorToolStripMenuItem.Text = "Place FOV Indicator (click on the chart)";
            this.placeFOVIndicatorToolStripMenuItem.Click += new System.EventHandler(this.placeFOVIndicatorToolStripMenuItem_Click);
            // 
            // placeFOVIndicatorOnScopeToolStripMenuItem
            // 
            this.placeFOVIndicatorOnScopeToolStripMenuItem.Name = "placeFOVIndicatorOnScopeToolStripMenuItem";
            this.placeFOVIndicatorOnScopeToolStripMenuItem.Text = "Place FOV Indicator on Scope";
            this.placeFOVIndicatorOnScopeToolStripMenuItem.Click += new System.EventHandler(this.placeFOVIndicatorOnScopeToolStripMenuItem_Click);
            // 
            // fieldOfViewSetupToolStripMenuItem
            // 
            this.fieldOfViewSetupToolStripMenuItem.Name = "fieldOfViewSetupToolStripMenuItem";
            this.fieldOfViewSetupToolStripMenuItem.Text = "Field Of View Setup...";
            this.fieldOfViewSetupToolStripMenuItem.Click += new System.EventHandler(this.fieldOfViewSetupToolStripMenuItem_Click);
            // 
            // keepUpObjectsMenuToolStripMenuItem
            // 
            this.keepUpObjectsMenuToolStripMenuItem.Name = "keepUpObjectsMenuToolStripMenuItem";
            this.keepUpObjectsMenuToolStripMenuItem.Text = "Keep Objects Menu Up";
            this.keepUpObjectsMenuToolStripMenuItem.Click += new System.EventHandler(this.keepUpObjectsMenuToolStripMenuItem_Click);
            // 
            // closeSkyViewToolStripMenuItem
            // 
            this.closeSkyViewToolStripMenuItem.Name = "closeSkyViewToolStripMenuItem";
            this.closeSkyViewToolStripMenuItem.Text = "Close SkyView";
            this.closeSkyViewToolStripMenuItem.Click += new System.EventHandler(this.closeSkyViewToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.constellationsToolStripMenuItem,
            this.openClustersToolStripMenuItem,
            this.planetaryNebulaToolStripMenuItem,
            this.globularClustersToolStripMenuItem,
            this.galaxiesToolStripMenuItem,
            this.nebulaToolStripMenuItem,
            this.solarSystemToolStripMenuItem,
            this.otherToolStripMenuItem,
            this.equatorialGridToolStripMenuItem,
            this.altAzGridToolStripMenuItem,
            this.calibrationPointsToolStripMenuItem,
            this.futureCalibrationPointsToolStripMenuItem,
            this.asteroidsToolStripMenuItem,
            this.cometsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "&Objects";
            this.viewToolStripMenuItem.Click += new System.EventHandler(this.viewToolStripMenuItem_Click);
            this.viewToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewToolStripMenuItem_MouseUp);
            // 
            // constellationsToolStripMenuItem
            // 
            this.constellationsToolStripMenuItem.Name = "constellationsToolStripMenuItem";
            this.constellationsToolStripMenuItem.Text = "ON-- Constellations";
            this.constellationsToolStripMenuItem.Click += new System.EventHandler(this.constellationsToolStripMenuItem_Click);
            this.constellationsToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.constellationsToolStripMenuItem_MouseUp);
            // 
            // openClustersToolStripMenuItem
            // 
            this.openClustersToolStripMenuItem.Name = "openClustersToolStripMenuItem";
            this.openClustersToolStripMenuItem.Text = "ON-- Open Clusters";
            this.openClustersToolStripMenuItem.Click += new System.EventHandler(this.openClustersToolStripMenuItem_Click);
            this.openClustersToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.openClustersToolStripMenuItem_MouseUp);
            // 
            // planetaryNebulaToolStripMenuItem
            // 
            this.planetaryNebulaToolStripMenuItem.Name = "planetaryNebulaToolStripMenuItem";
            this.planetaryNebulaToolStripMenuItem.Text = "ON-- Planetary Nebula";
            this.planetaryNebulaToolStripMenuItem.Click += new System.EventHandler(this.planetaryNebulaToolStripMenuItem_Click);
            this.planetaryNebulaToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.planetaryNebulaToolStripMenuItem_MouseUp);
            // 
            // globularClustersToolStripMenuItem
            // 
            this.globularClustersToolStripMenuItem.Name = "globularClustersToolStripMenuItem";
            this.globularClustersToolStripMenuItem.Text = "ON-- Globular Clusters";
            this.globularClustersToolStripMenuItem.Click += new System.EventHandler(this.globularClustersToolStripMenuItem_Click);
            this.globularClustersToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.globularClustersToolStripMenuItem_MouseUp);
            // 
            // galaxiesToolStripMenuItem
            // 
            this.galaxiesToolStripMenuItem.Name = "galaxiesToolStripMenuItem";
            this.galaxiesToolStripMenuItem.Text = "ON-- Galaxies";
            this.galaxiesToolStripMenuItem.Click += new System.EventHandler(this.galaxiesToolStripMenuItem_Click);
            this.galaxiesToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.galaxiesToolStripMenuItem_MouseUp);
            // 
            // nebulaToolStripMenuItem
            // 
            this.nebulaToolStripMenuItem.Name = "nebulaToolStripMenuItem";
            this.nebulaToolStripMenuItem.Text = "ON-- Nebula";
            this.nebulaToolStripMenuItem.Click += new System.EventHandler(this.nebulaToolStripMenuItem_Click);
            this.nebulaToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nebulaToolStripMenuItem_MouseUp);
            // 
            // solarSystemToolStripMenuItem
            // 
            this.solarSystemToolStripMenuItem.Name = "solarSystemToolStripMenuItem";
            this.solarSystemToolStripMenuItem.Text = "ON-- Solar System";
            this.solarSystemToolStripMenuItem.Click += new System.EventHandler(this.solarSystemToolStripMenuItem_Click);
            this.solarSystemToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.solarSystemToolStripMenuItem_MouseUp);
            // 
            // otherToolStripMenuItem
            // 
            this.otherToolStripMenuItem.Name = "otherToolStripMenuItem";
            this.otherToolStripMenuItem.Text = "ON-- Other Types";
            this.otherToolStripMenuItem.Click += new System.EventHandler(this.otherToolStripMenuItem_Click);
            this.otherToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.otherToolStripMenuItem_MouseUp);
            // 
            // equatorialGridToolStripMenuItem
            // 
            this.equatorialGridToolStripMenuItem.Name = "equatorialGridToolStripMenuItem";
            this.equatorialGridToolStripMenuItem.Text = "ON-- Equatorial Grid";
            this.equatorialGridToolStripMenuItem.Click += new System.EventHandler(this.equatorialGridToolStripMenuItem_Click);
            this.equatorialGridToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.equatorialGridToolStripMenuItem_MouseUp);
            // 
            // altAzGridToolStripMenuItem
            // 
            this.altAzGridToolStripMenuItem.Name = "altAzGridToolStripMenuItem";
            this.altAzGridToolStripMenuItem.Text = "OFF- Alt/Az Grid";
            this.altAzGridToolStripMenuItem.Click += new System.EventHandler(this.altAzGridToolStripMenuItem_Click);
            this.altAzGridToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.altAzGridToolStripMenuItem_MouseUp);
            // 
            // calibrationPointsToolStripMenuItem
            // 
            this.calibrationPointsToolStripMenuItem.Name = "calibrationPointsToolStripMenuItem";
            this.calibrationPointsToolStripMenuItem.Text = "OFF- Calibration Points";
            this.calibrationPointsToolStripMenuItem.Click += new System.EventHandler(this.calibrationPointsToolStripMenuItem_Click);
            this.calibrationPointsToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.calibrationPointsToolStripMenuItem_MouseUp);
            // 
            // futureCalibrationPointsToolStripMenuItem
            // 
            this.futureCalibrationPointsToolStripMenuItem.Name = "futureCalibrationPointsToolStripMenuItem";
            this.futureCalibrationPointsToolStripMenuItem.Text = "OFF- Future Calibration Points";
            this.futureCalibrationPointsToolStripMenuItem.Click += new System.EventHandler(this.futureCalibrationPointsToolStripMenuItem_Click);
            this.futureCalibrationPointsToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.futureCalibrationPointsToolStripMenuItem_MouseUp);
            // 
            // asteroidsToolStripMenuItem
            // 
            this.asteroidsToolStripMenuItem.Name = "asteroidsToolStripMenuItem";
            this.asteroidsToolStripMenuItem.Text = "OFF- Asteroids";
            this.asteroidsToolStripMenuItem.Click += new System.EventHandler(this.asteroidsToolStripMenuItem_Click);
            this.asteroidsToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.asteroidsToolStripMenuItem_MouseUp);
            // 
            // cometsToolStripMenuItem
            // 
            this.cometsToolStripMenuItem.Name = "cometsToolStripMenuItem";
            this.cometsToolStripMenuItem.Text = "OFF- Comets";
            this.cometsToolStripMenuItem.Click += new System.EventHandler(this.cometsToolStripMenuItem_Click);
            this.cometsToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cometsToolStripMenuItem_MouseUp);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.zoomPreviousToolStripMenuItem,
            this.zoom1ToolStripMenuItem1,
            this.zoom1ToolStripMenuItem,
            this.zoom2ToolStripMenuItem,
            this.zoom3ToolStripMenuItem,
            this.zoom4ToolStripMenuItem,
            this.zoom5ToolStripMenuItem,
            this.zoom6ToolStripMenuItem});
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Text = "&Zoom";
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.Text = "Zoom In (PgUp)";
            this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Text = "Zoom Out (PgDn)";
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // zoomPreviousToolStripMenuItem
            // 
            this.zoomPreviousToolStripMenuItem.Name = "zoomPreviousToolStripMenuItem";
            this.zoomPreviousToolStripMenuItem.Text = "Zoom Previous";
            this.zoomPreviousToolStripMenuItem.Click += new System.EventHandler(this.zoomPreviousToolStripMenuItem_Click);
            // 
            // zoom1ToolStripMenuItem1
            // 
            this.zoom1ToolStripMenuItem1.Name = "zoom1ToolStripMenuItem1";
            this.zoom1ToolStripMenuItem1.Text = "Zoom ONE";
            this.zoom1ToolStripMenuItem1.Click += new System.EventHandler(this.zoom1ToolStripMenuItem1_Click);
            // 
            // zoom1ToolStripMenuItem
            // 
            this.zoom1ToolStripMenuItem.Name = "zoom1ToolStripMenuItem";
            this.zoom1ToolStripMenuItem.Text = "Zoom 1";
            this.zoom1ToolStripMenuItem.Click += new System.EventHandler(this.zoom1ToolStripMenuItem_Click);
            // 
            // zoom2ToolStripMenuItem
            // 
            this.zoom2ToolStripMenuItem.Name = "zoom2ToolStripMenuItem";
            this.zoom2ToolStripMenuItem.Text = "Zoom 2";
            this.zoom2ToolStripMenuItem.Click += new System.EventHandler(this.zoom2ToolStripMenuItem_Click);
            // 
            // zoom3ToolStripMenuItem
            // 
            this.zoom3ToolStripMenuItem.Name = "zoom3ToolStripMenuItem";
            this.zoom3ToolStripMenuItem.Text = "Zoom 5";
            this.zoom3ToolStripMenuItem.Click += new System.EventHandler(this.zoom3ToolStripMenuItem_Click);
            // 
            // zoom4ToolStripMenuItem
            // 
            this.zoom4ToolStripMenuItem.Name = "zoom4ToolStripMenuItem";
            this.zoom4ToolStripMenuItem.Text = "Zoom 10";
            this.zoom4ToolStripMenuItem.Click += new System.EventHandler(this.zoom4ToolStripMenuItem_Click);
            // 
            // zoom5ToolStripMenuItem
            // 
            this.zoom5ToolStripMenuItem.Name = "zoom5ToolStripMenuItem";
            this.zoom5ToolStripMenuItem.Text = "Zoom 20";
            this.zoom5ToolStripMenuItem.Click += new System.EventHandler(this.zoom5ToolStripMenuItem_Click);
            // 
            // zoom6ToolStripMenuItem
            // 
            this.zoom6ToolStripMenuItem.Name = "zoom6ToolStripMenuItem";
            this.zoom6ToolStripMenuItem.Text = "Zoom 35";
            this.zoom6ToolStripMenuItem.Click += new System.EventHandler(this.zoom6ToolStripMenuItem_Click);
            // 
            // magnitudesToolStripMenuItem
            // 
            this.magnitudesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.starsToolStripMenuItem,
            this.deepSkyToolStripMenuItem,
            this.deepSkyMinimumSizeToolStripMenuItem,
            this.cometMagnitudeToolStripMenuItem,
            this.asteroidMagnitudeToolStripMenuItem});
            this.magnitudesToolStripMenuItem.Name = "magnitudesToolStripMenuItem";
            this.magnitudesToolStripMenuItem.Text = "&Magnitudes";
            // 
            // starsToolStripMenuItem
            // 
            this.starsToolStripMenuItem.Name = "starsToolStripMenuItem";
            this.starsToolStripMenuItem.Text = "5 Stars";
            this.starsToolStripMenuItem.Click += new System.EventHandler(this.starsToolStripMenuItem_Click);
            // 
            // deepSkyToolStripMenuItem
            // 
            this.deepSkyToolStripMenuItem.Name = "deepSkyToolStripMenuItem";
            this.deepSkyToolStripMenuItem.Text = "10 Deep Sky Objects";
            this.deepSkyToolStripMenuItem.Click += new System.EventHandler(this.deepSkyToolStripMenuItem_Click);
            // 
            // deepSkyMinimumSizeToolStripMenuItem
            // 
            this.deepSkyMinimumSizeToolStripMenuItem.Name = "deepSkyMinimumSizeToolStripMenuItem";
            this.deepSkyMinimumSizeToolStripMenuItem.Text = "0 Deep Sky Minimum Size (arc mins)";
            this.deepSkyMinimumSizeToolStripMenuItem.Click += new System.EventHandler(this.deepSkyMinimumSizeToolStripMenuItem_Click);
            // 
            // cometMagnitudeToolStripMenuItem
            // 
            this.cometMagnitudeToolStripMenuItem.Name = "cometMagnitudeToolStripMenuItem";
            this.cometMagnitudeToolStripMenuItem.Text = "15 Comet Mag Limit";
            this.cometMagnitudeToolStripMenuItem.Click += new System.EventHandler(this.cometMagnitudeToolStripMenuItem_Click);
            // 
            // asteroidMagnitudeToolStripMenuItem
            // 
            this.asteroidMagnitudeToolStripMenuItem.Name = "asteroidMagnitudeToolStripMenuItem";
            this.asteroidMagnitudeToolStripMenuItem.Text = "15 Asteroid Mag Limit";
            this.asteroidMagnitudeToolStripMenuItem.Click += new System.EventHandler(this.asteroidMagnitudeToolStripMenuItem_Click);
            // 
            // orbitsToolStripMenuItem
            // 
            this.orbitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.cometSelectionToolStripMenuItem,
            this.searchForCometToolStripMenuItem,
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem,
            this.loadAsteroidsFromToolStripMenuItem,
            this.asteroidSelectionToolStripMenuItem,
            this.searchForAsteroidToolStripMenuItem,
            this.trackOrbitsByPositionToolStripMenuItem,
            this.helpAboutOrbitsToolStripMenuItem});
            this.orbitsToolStripMenuItem.Name = "orbitsToolStripMenuItem";
            this.orbitsToolStripMenuItem.Text = "O&rbits";
            // 
            // loadCometsFromExistingSoft00CmttxtToolStripMenuItem
            // 
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Enabled = false;
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Name = "loadCometsFromExistingSoft00CmttxtToolStripMenuItem";
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Text = "Load Comets from existing Soft00Cmt.txt";
            this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Click += new System.EventHandler(this.loadCometsFromExistingSoft00CmttxtToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Text = "Load Comets from Internet:  Soft00Cmt.txt";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // cometSelectionToolStripMenuItem
            // 
            this.cometSelectionToolStripMenuItem.Enabled = false;
            this.cometSelectionToolStripMenuItem.Name = "cometSelectionToolStripMenuItem";
            this.cometSelectionToolStripMenuItem.Text = "Comet Selection...";
            this.cometSelectionToolStripMenuItem.Click += new System.EventHandler(this.cometSelectionToolStripMenuItem_Click);
            // 
            // searchForCometToolStripMenuItem
            // 
            this.searchForCometToolStripMenuItem.Enabled = false;
            this.searchForCometToolStripMenuItem.Name = "searchForCometToolStripMenuItem";
            this.searchForCometToolStripMenuItem.Text = "Search for Comet...";
            this.searchForCometToolStripMenuItem.Click += new System.EventHandler(this.searchForCometToolStripMenuItem_Click_1);
            // 
            // loadAsteroidsFromExistingAstorbdatToolStripMenuItem
            // 
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Enabled = false;
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Name = "loadAsteroidsFromExistingAstorbdatToolStripMenuItem";
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Text = "Load Asteroids from existing astorb.dat";
            this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Click += new System.EventHandler(this.loadAsteroidsFromExistingAstorbdatToolStripMenuItem_Click);
            // 
            // loadAsteroidsFromToolStripMenuItem
            // 
            this.loadAsteroidsFromToolStripMenuItem.Name = "loadAsteroidsFromToolStripMenuItem";
            this.loadAsteroidsFromToolStripMenuItem.Text = "Load Asteroids from Internet:  astorb.dat";
            this.loadAsteroidsFromToolStripMenuItem.Click += new System.EventHandler(this.loadAsteroidsFromToolStripMenuItem_Click);
            // 
            // asteroidSelectionToolStripMenuItem
            // 
            this.asteroidSelectionToolStripMenuItem.Enabled = false;
            this.asteroidSelectionToolStripMenuItem.Name = "asteroidSelectionToolStripMenuItem";
            this.asteroidSelectionToolStripMenuItem.Text = "Asteroid Selection...";
            this.asteroidSelectionToolStripMenuItem.Click += new System.EventHandler(this.asteroidSelectionToolStripMenuItem_Click);
            // 
            // searchForAsteroidToolStripMenuItem
            // 
            this.searchForAsteroidToolStripMenuItem.Enabled = false;
            this.searchForAsteroidToolStripMenuItem.Name = "searchForAsteroidToolStripMenuItem";
            this.searchForAsteroidToolStripMenuItem.Text = "Search for Asteroid...";
            this.searchForAsteroidToolStripMenuItem.Click += new System.EventHandler(this.searchForAsteroidToolStripMenuItem_Click);
            // 
            // trackOrbitsByPositionToolStripMenuItem
            // 
            this.trackOrbitsByPositionToolStripMenuItem.Name = "trackOrbitsByPositionToolStripMenuItem";
            this.trackOrbitsByPositionToolStripMenuItem.Text = "Track Orbits by Position";
            this.trackOrbitsByPositionToolStripMenuItem.Click += new System.EventHandler(this.trackOrbitsByPositionToolStripMenuItem_Click);
            // 
            // helpAboutOrbitsToolStripMenuItem
            // 
            this.helpAboutOrbitsToolStripMenuItem.Name = "helpAboutOrbitsToolStripMenuItem";
            this.helpAboutOrbitsToolStripMenuItem.Text = "Help About Orbits";
            this.helpAboutOrbitsToolStripMenuItem.Click += new System.EventHandler(this.helpAboutOrbitsToolStripMenuItem_Click);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Text = "&Search";
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.searchToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "SkyView Help";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Text = "About SkyView";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // LBSkyInfo
            // 
            this.LBSkyInfo.BackColor = System.Drawing.Color.Transparent;
            this.LBSkyInfo.ForeColor = System.Drawing.Color.Red;
            this.LBSkyInfo.Location = new System.Drawing.Point(535, 30);
            this.LBSkyInfo.Name = "LBSkyInfo";
            this.LBSkyInfo.Size = new System.Drawing.Size(150, 200);
            this.LBSkyInfo.TabIndex = 1;
            // 
            // LBObjData
            // 
            this.LBObjData.BackColor = System.Drawing.Color.Black;
            this.LBObjData.ForeColor = System.Drawing.Color.Red;
            this.LBObjData.Location = new System.Drawing.Point(465, 495);
            this.LBObjData.Name = "LBObjData";
            this.LBObjData.Size = new System.Drawing.Size(220, 100);
            this.LBObjData.TabIndex = 2;
            // 
            // LBAltitude
            // 
            this.LBAltitude.AutoSize = true;
            this.LBAltitude.BackColor = System.Drawing.Color.Black;
            this.LBAltitude.ForeColor = System.Drawing.Color.Red;
            this.LBAltitude.Location = new System.Drawing.Point(5, 30);
            this.LBAltitude.Name = "LBAltitude";
            this.LBAltitude.Size = new System.Drawing.Size(0, 13);
            this.LBAltitude.TabIndex = 3;
            // 
            // LBxWhichObject
            // 
            this.LBxWhichObject.BackColor = System.Drawing.Color.Black;
            this.LBxWhichObject.ForeColor = System.Drawing.Color.Red;
            this.LBxWhichObject.FormattingEnabled = true;
            this.LBxWhichObject.HorizontalScrollbar = true;
            this.LBxWhichObject.Location = new System.Drawing.Point(10, 50);
            this.LBxWhichObject.Name = "LBxWhichObject";
            this.LBxWhichObject.Size = new System.Drawing.Size(500, 173);
            this.LBxWhichObject.TabIndex = 4;
            this.LBxWhichObject.Visible = false;
            this.LBxWhichObject.SelectedIndexChanged += new System.EventHandler(this.LBxWhichObject_SelectedIndexChanged);
            this.LBxWhichObject.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LBxWhichObject_KeyDown);
            // 
            // LBxObjectMirror (a hidden copy of LBxWhichObject's entries, led by the chart index; never shown)
            // 
            this.LBxObjectMirror.Name = "LBxObjectMirror";
            this.LBxObjectMirror.Visible = false;
            // 
            // LBxRightButtonMenu
            // 
            this.LBxRightButtonMenu.BackColor = System.Drawing.Color.Black;
            this.LBxRightButtonMenu.ForeColor = System.Drawing.Color.Red;
            this.LBxRightButtonMenu.FormattingEnabled = true;
            this.LBxRightButtonMenu.Location = new System.Drawing.Point(100, 100);
            this.LBxRightButtonMenu.Name = "LBxRightButtonMenu";
            this.LBxRightButtonMenu.Size = new System.Drawing.Size(220, 95);
            this.LBxRightButtonMenu.TabIndex = 5;
            this.LBxRightButtonMenu.Visible = false;
            this.LBxRightButtonMenu.SelectedIndexChanged += new System.EventHandler(this.LBxRightButtonMenu_SelectedIndexChanged);
            // 
            // SkyTimer
            // 
            this.SkyTimer.Enabled = true;
            this.SkyTimer.Interval = 250;
            this.SkyTimer.Tick += new System.EventHandler(this.SkyTimer_Tick);
            // 
            // BakWorker
            // 
            this.BakWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BakWorker_DoWork);
            this.BakWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BakWorker_RunWorkerCompleted);
            // 
            // SkyWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(700, 640);
            this.Controls.Add(this.LBxRightButtonMenu);
            this.Controls.Add(this.LBxWhichObject);
            this.Controls.Add(this.LBAltitude);
            this.Controls.Add(this.LBObjData);
            this.Controls.Add(this.LBSkyInfo);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "SkyWindow";
            this.Text = "CymeRa SkyView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SkyWindow_FormClosing);
            this.Load += new System.EventHandler(this.SkyWindow_Load);
            this.LocationChanged += new System.EventHandler(this.SkyWindow_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.SkyWindow_SizeChanged);
            this.Enter += new System.EventHandler(this.SkyWindow_Enter);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SkyWindow_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SkyWindow_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SkyWindow_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SkyWindow_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SkyWindow_MouseDown);
            this.MouseEnter += new System.EventHandler(this.SkyWindow_MouseEnter);
            this.MouseHover += new System.EventHandler(this.SkyWindow_MouseHover);
            this.MouseLeave += new System.EventHandler(this.SkyWindow_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SkyWindow_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SkyWindow_MouseUp);
            this.Move += new System.EventHandler(this.SkyWindow_Move);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            // The right-click list starts with the default entries.
            this.MakeSmallMenuItemsDefault();
        }

        #endregion
    }
}
