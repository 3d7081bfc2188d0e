namespace Cymera
{
    partial class Astrometry
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TBImagePathName = new System.Windows.Forms.TextBox();
            this.BTBrowseToImage = new System.Windows.Forms.Button();
            this.BTPlateSolve = new System.Windows.Forms.Button();
            this.BTViewWithPS3 = new System.Windows.Forms.Button();
            this.BTSaveFOV = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.RBJ2000 = new System.Windows.Forms.RadioButton();
            this.RBJNow = new System.Windows.Forms.RadioButton();
            this.TBCurAltAz = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.BTGetFromScope = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.TBDifference = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.TBImageSizeYSolved = new System.Windows.Forms.TextBox();
            this.TBImageSizeXSolved = new System.Windows.Forms.TextBox();
            this.TBCenterCoordinatesDecSolved = new System.Windows.Forms.TextBox();
            this.TBCenterCoordinatesRASolved = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TBImageSizeY = new System.Windows.Forms.TextBox();
            this.TBImageSizeX = new System.Windows.Forms.TextBox();
            this.TBCenterCoordinatesDec = new System.Windows.Forms.TextBox();
            this.TBCenterCoordinatesRA = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.BTHelp = new System.Windows.Forms.Button();
            this.BTUpdateWCS = new System.Windows.Forms.Button();
            this.BTSyncTelescope = new System.Windows.Forms.Button();
            this.TBMatchTime = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.TBMatchedStars = new System.Windows.Forms.TextBox();
            this.TBExtractedStars = new System.Windows.Forms.TextBox();
            this.TBRotationAngle = new System.Windows.Forms.TextBox();
            this.TBStatus = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.TBImageScale = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.NUDDownSample = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.CBAllSky = new System.Windows.Forms.CheckBox();
            this.CBUseDecimalDegs = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.NUDDownSample)).BeginInit();
            this.SuspendLayout();
            // 
            // TBImagePathName
            // 
            this.TBImagePathName.Location = new System.Drawing.Point(9, 140);
            this.TBImagePathName.Name = "TBImagePathName";
            this.TBImagePathName.Size = new System.Drawing.Size(519, 20);
            this.TBImagePathName.TabIndex = 23;
            this.TBImagePathName.Leave += new System.EventHandler(this.TBImagePathName_Leave);
            // 
            // BTBrowseToImage
            // 
            this.BTBrowseToImage.Location = new System.Drawing.Point(9, 111);
            this.BTBrowseToImage.Name = "BTBrowseToImage";
            this.BTBrowseToImage.Size = new System.Drawing.Size(112, 23);
            this.BTBrowseToImage.TabIndex = 22;
            this.BTBrowseToImage.Text = "Browse to Image";
            this.BTBrowseToImage.UseVisualStyleBackColor = true;
            this.BTBrowseToImage.Click += new System.EventHandler(this.BTBrowseToImage_Click);
            // 
            // BTPlateSolve
            // 
            this.BTPlateSolve.Location = new System.Drawing.Point(9, 166);
            this.BTPlateSolve.Name = "BTPlateSolve";
            this.BTPlateSolve.Size = new System.Drawing.Size(112, 59);
            this.BTPlateSolve.TabIndex = 24;
            this.BTPlateSolve.Text = "Plate Solve";
            this.BTPlateSolve.UseVisualStyleBackColor = true;
            this.BTPlateSolve.Click += new System.EventHandler(this.BTPlateSolve_Click);
            // 
            // BTViewWithPS3
            // 
            this.BTViewWithPS3.Location = new System.Drawing.Point(12, 326);
            this.BTViewWithPS3.Name = "BTViewWithPS3";
            this.BTViewWithPS3.Size = new System.Drawing.Size(112, 36);
            this.BTViewWithPS3.TabIndex = 54;
            this.BTViewWithPS3.Text = "View with FitsViewer";
            this.BTViewWithPS3.UseVisualStyleBackColor = true;
            this.BTViewWithPS3.Click += new System.EventHandler(this.BTViewWithPS3_Click);
            // 
            // BTSaveFOV
            // 
            this.BTSaveFOV.Location = new System.Drawing.Point(491, 14);
            this.BTSaveFOV.Name = "BTSaveFOV";
            this.BTSaveFOV.Size = new System.Drawing.Size(52, 42);
            this.BTSaveFOV.TabIndex = 78;
            this.BTSaveFOV.Text = "Save FOV";
            this.BTSaveFOV.UseVisualStyleBackColor = true;
            this.BTSaveFOV.Visible = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(414, 67);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(84, 13);
            this.label15.TabIndex = 77;
            this.label15.Text = "Degs:Mins:Secs";
            // 
            // RBJ2000
            // 
            this.RBJ2000.AutoSize = true;
            this.RBJ2000.Checked = true;
            this.RBJ2000.Location = new System.Drawing.Point(138, 65);
            this.RBJ2000.Name = "RBJ2000";
            this.RBJ2000.Size = new System.Drawing.Size(88, 17);
            this.RBJ2000.TabIndex = 76;
            this.RBJ2000.TabStop = true;
            this.RBJ2000.Text = "Epoch J2000";
            this.RBJ2000.UseVisualStyleBackColor = true;
            this.RBJ2000.CheckedChanged += new System.EventHandler(this.RBJ2000_CheckedChanged);
            // 
            // RBJNow
            // 
            this.RBJNow.AutoSize = true;
            this.RBJNow.Location = new System.Drawing.Point(138, 88);
            this.RBJNow.Name = "RBJNow";
            this.RBJNow.Size = new System.Drawing.Size(86, 17);
            this.RBJNow.TabIndex = 75;
            this.RBJNow.Text = "Epoch JNow";
            this.RBJNow.UseVisualStyleBackColor = true;
            // 
            // TBCurAltAz
            // 
            this.TBCurAltAz.Location = new System.Drawing.Point(267, 120);
            this.TBCurAltAz.Name = "TBCurAltAz";
            this.TBCurAltAz.ReadOnly = true;
            this.TBCurAltAz.Size = new System.Drawing.Size(262, 20);
            this.TBCurAltAz.TabIndex = 74;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(149, 123);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(113, 13);
            this.label12.TabIndex = 73;
            this.label12.Text = "Current Alt/Az AirMass";
            // 
            // BTGetFromScope
            // 
            this.BTGetFromScope.Location = new System.Drawing.Point(9, 68);
            this.BTGetFromScope.Name = "BTGetFromScope";
            this.BTGetFromScope.Size = new System.Drawing.Size(112, 37);
            this.BTGetFromScope.TabIndex = 72;
            this.BTGetFromScope.Text = "Get Starting Info From CalreBex";
            this.BTGetFromScope.UseVisualStyleBackColor = true;
            this.BTGetFromScope.Click += new System.EventHandler(this.BTGetFromScope_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(272, 86);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(197, 13);
            this.label10.TabIndex = 71;
            this.label10.Text = "Difference Between Starting and Solved";
            // 
            // TBDifference
            // 
            this.TBDifference.Location = new System.Drawing.Point(328, 64);
            this.TBDifference.Name = "TBDifference";
            this.TBDifference.ReadOnly = true;
            this.TBDifference.Size = new System.Drawing.Size(82, 20);
            this.TBDifference.TabIndex = 70;
            this.TBDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(384, -2);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(40, 13);
            this.label9.TabIndex = 69;
            this.label9.Text = "Solved";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(213, -2);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(43, 13);
            this.label8.TabIndex = 68;
            this.label8.Text = "Starting";
            // 
            // TBImageSizeYSolved
            // 
            this.TBImageSizeYSolved.Location = new System.Drawing.Point(408, 38);
            this.TBImageSizeYSolved.Name = "TBImageSizeYSolved";
            this.TBImageSizeYSolved.ReadOnly = true;
            this.TBImageSizeYSolved.Size = new System.Drawing.Size(82, 20);
            this.TBImageSizeYSolved.TabIndex = 67;
            this.TBImageSizeYSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBImageSizeXSolved
            // 
            this.TBImageSizeXSolved.Location = new System.Drawing.Point(323, 38);
            this.TBImageSizeXSolved.Name = "TBImageSizeXSolved";
            this.TBImageSizeXSolved.ReadOnly = true;
            this.TBImageSizeXSolved.Size = new System.Drawing.Size(82, 20);
            this.TBImageSizeXSolved.TabIndex = 66;
            this.TBImageSizeXSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBCenterCoordinatesDecSolved
            // 
            this.TBCenterCoordinatesDecSolved.Location = new System.Drawing.Point(408, 14);
            this.TBCenterCoordinatesDecSolved.Name = "TBCenterCoordinatesDecSolved";
            this.TBCenterCoordinatesDecSolved.ReadOnly = true;
            this.TBCenterCoordinatesDecSolved.Size = new System.Drawing.Size(82, 20);
            this.TBCenterCoordinatesDecSolved.TabIndex = 65;
            this.TBCenterCoordinatesDecSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBCenterCoordinatesRASolved
            // 
            this.TBCenterCoordinatesRASolved.Location = new System.Drawing.Point(323, 14);
            this.TBCenterCoordinatesRASolved.Name = "TBCenterCoordinatesRASolved";
            this.TBCenterCoordinatesRASolved.ReadOnly = true;
            this.TBCenterCoordinatesRASolved.Size = new System.Drawing.Size(82, 20);
            this.TBCenterCoordinatesRASolved.TabIndex = 64;
            this.TBCenterCoordinatesRASolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(-180, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(147, 13);
            this.label7.TabIndex = 63;
            this.label7.Text = "Center Coordinates (RA, Dec)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-156, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 13);
            this.label2.TabIndex = 62;
            this.label2.Text = "Image Size (Arc Minutes)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TBImageSizeY
            // 
            this.TBImageSizeY.Location = new System.Drawing.Point(238, 38);
            this.TBImageSizeY.Name = "TBImageSizeY";
            this.TBImageSizeY.Size = new System.Drawing.Size(82, 20);
            this.TBImageSizeY.TabIndex = 61;
            this.TBImageSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBImageSizeY.Leave += new System.EventHandler(this.TBImageSizeX_Leave);
            // 
            // TBImageSizeX
            // 
            this.TBImageSizeX.Location = new System.Drawing.Point(153, 38);
            this.TBImageSizeX.Name = "TBImageSizeX";
            this.TBImageSizeX.Size = new System.Drawing.Size(81, 20);
            this.TBImageSizeX.TabIndex = 60;
            this.TBImageSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBImageSizeX.Leave += new System.EventHandler(this.TBImageSizeX_Leave);
            // 
            // TBCenterCoordinatesDec
            // 
            this.TBCenterCoordinatesDec.Location = new System.Drawing.Point(238, 14);
            this.TBCenterCoordinatesDec.Name = "TBCenterCoordinatesDec";
            this.TBCenterCoordinatesDec.Size = new System.Drawing.Size(82, 20);
            this.TBCenterCoordinatesDec.TabIndex = 59;
            this.TBCenterCoordinatesDec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBCenterCoordinatesDec.Leave += new System.EventHandler(this.TBCenterCoordinatesRA_Leave);
            // 
            // TBCenterCoordinatesRA
            // 
            this.TBCenterCoordinatesRA.Location = new System.Drawing.Point(153, 14);
            this.TBCenterCoordinatesRA.Name = "TBCenterCoordinatesRA";
            this.TBCenterCoordinatesRA.Size = new System.Drawing.Size(81, 20);
            this.TBCenterCoordinatesRA.TabIndex = 58;
            this.TBCenterCoordinatesRA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBCenterCoordinatesRA.Leave += new System.EventHandler(this.TBCenterCoordinatesRA_Leave);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BTHelp
            // 
            this.BTHelp.Location = new System.Drawing.Point(479, 164);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(52, 23);
            this.BTHelp.TabIndex = 95;
            this.BTHelp.Text = "Help";
            this.BTHelp.UseVisualStyleBackColor = true;
            // 
            // BTUpdateWCS
            // 
            this.BTUpdateWCS.Location = new System.Drawing.Point(12, 279);
            this.BTUpdateWCS.Name = "BTUpdateWCS";
            this.BTUpdateWCS.Size = new System.Drawing.Size(112, 36);
            this.BTUpdateWCS.TabIndex = 94;
            this.BTUpdateWCS.Text = "Update WCS in Fits Header";
            this.BTUpdateWCS.UseVisualStyleBackColor = true;
            // 
            // BTSyncTelescope
            // 
            this.BTSyncTelescope.Location = new System.Drawing.Point(12, 231);
            this.BTSyncTelescope.Name = "BTSyncTelescope";
            this.BTSyncTelescope.Size = new System.Drawing.Size(112, 36);
            this.BTSyncTelescope.TabIndex = 91;
            this.BTSyncTelescope.Text = "Sync Telescope";
            this.BTSyncTelescope.UseVisualStyleBackColor = true;
            // 
            // TBMatchTime
            // 
            this.TBMatchTime.Location = new System.Drawing.Point(214, 341);
            this.TBMatchTime.Name = "TBMatchTime";
            this.TBMatchTime.ReadOnly = true;
            this.TBMatchTime.Size = new System.Drawing.Size(149, 20);
            this.TBMatchTime.TabIndex = 90;
            this.TBMatchTime.Text = "N/A";
            this.TBMatchTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(369, 344);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(114, 13);
            this.label11.TabIndex = 89;
            this.label11.Text = "Match Time (Seconds)";
            // 
            // TBMatchedStars
            // 
            this.TBMatchedStars.Location = new System.Drawing.Point(216, 312);
            this.TBMatchedStars.Name = "TBMatchedStars";
            this.TBMatchedStars.ReadOnly = true;
            this.TBMatchedStars.Size = new System.Drawing.Size(149, 20);
            this.TBMatchedStars.TabIndex = 87;
            this.TBMatchedStars.Text = "N/A";
            this.TBMatchedStars.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBExtractedStars
            // 
            this.TBExtractedStars.Location = new System.Drawing.Point(216, 286);
            this.TBExtractedStars.Name = "TBExtractedStars";
            this.TBExtractedStars.ReadOnly = true;
            this.TBExtractedStars.Size = new System.Drawing.Size(149, 20);
            this.TBExtractedStars.TabIndex = 86;
            this.TBExtractedStars.Text = "N/A";
            this.TBExtractedStars.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBRotationAngle
            // 
            this.TBRotationAngle.Location = new System.Drawing.Point(216, 260);
            this.TBRotationAngle.Name = "TBRotationAngle";
            this.TBRotationAngle.ReadOnly = true;
            this.TBRotationAngle.Size = new System.Drawing.Size(149, 20);
            this.TBRotationAngle.TabIndex = 85;
            this.TBRotationAngle.Text = "N/A";
            this.TBRotationAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBStatus
            // 
            this.TBStatus.Location = new System.Drawing.Point(3, 381);
            this.TBStatus.Multiline = true;
            this.TBStatus.Name = "TBStatus";
            this.TBStatus.ReadOnly = true;
            this.TBStatus.Size = new System.Drawing.Size(519, 85);
            this.TBStatus.TabIndex = 84;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(371, 315);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 83;
            this.label5.Text = "Matched Stars";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(371, 290);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 82;
            this.label4.Text = "Extracted Stars";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(371, 264);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 13);
            this.label3.TabIndex = 81;
            this.label3.Text = "Rotation Angle (Degrees)";
            // 
            // TBImageScale
            // 
            this.TBImageScale.Location = new System.Drawing.Point(216, 231);
            this.TBImageScale.Name = "TBImageScale";
            this.TBImageScale.ReadOnly = true;
            this.TBImageScale.Size = new System.Drawing.Size(149, 20);
            this.TBImageScale.TabIndex = 80;
            this.TBImageScale.Text = "N/A";
            this.TBImageScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(371, 236);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 13);
            this.label1.TabIndex = 79;
            this.label1.Text = "Image Scale (ArcSecsPerPix)";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(147, 13);
            this.label6.TabIndex = 97;
            this.label6.Text = "Center Coordinates (RA, Dec)";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(24, 41);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(124, 13);
            this.label13.TabIndex = 96;
            this.label13.Text = "Image Size (Arc Minutes)";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // NUDDownSample
            // 
            this.NUDDownSample.Location = new System.Drawing.Point(138, 182);
            this.NUDDownSample.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.NUDDownSample.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.NUDDownSample.Name = "NUDDownSample";
            this.NUDDownSample.Size = new System.Drawing.Size(56, 20);
            this.NUDDownSample.TabIndex = 98;
            this.NUDDownSample.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(200, 184);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(82, 13);
            this.label14.TabIndex = 99;
            this.label14.Text = "Down Sample...";
            // 
            // CBAllSky
            // 
            this.CBAllSky.AutoSize = true;
            this.CBAllSky.Location = new System.Drawing.Point(138, 164);
            this.CBAllSky.Name = "CBAllSky";
            this.CBAllSky.Size = new System.Drawing.Size(58, 17);
            this.CBAllSky.TabIndex = 100;
            this.CBAllSky.Text = "All Sky";
            this.CBAllSky.UseVisualStyleBackColor = true;
            // 
            // CBUseDecimalDegs
            // 
            this.CBUseDecimalDegs.AutoSize = true;
            this.CBUseDecimalDegs.Location = new System.Drawing.Point(328, 101);
            this.CBUseDecimalDegs.Name = "CBUseDecimalDegs";
            this.CBUseDecimalDegs.Size = new System.Drawing.Size(114, 17);
            this.CBUseDecimalDegs.TabIndex = 101;
            this.CBUseDecimalDegs.Text = "Use Decimal Degs";
            this.CBUseDecimalDegs.UseVisualStyleBackColor = true;
            this.CBUseDecimalDegs.CheckedChanged += new System.EventHandler(this.CBUseDecimalDegs_CheckedChanged);
            // 
            // Astrometry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 560);
            this.Controls.Add(this.CBUseDecimalDegs);
            this.Controls.Add(this.CBAllSky);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.NUDDownSample);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.BTUpdateWCS);
            this.Controls.Add(this.BTSyncTelescope);
            this.Controls.Add(this.TBMatchTime);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.TBMatchedStars);
            this.Controls.Add(this.TBExtractedStars);
            this.Controls.Add(this.TBRotationAngle);
            this.Controls.Add(this.TBStatus);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TBImageScale);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BTSaveFOV);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.RBJ2000);
            this.Controls.Add(this.RBJNow);
            this.Controls.Add(this.TBCurAltAz);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.BTGetFromScope);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.TBDifference);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.TBImageSizeYSolved);
            this.Controls.Add(this.TBImageSizeXSolved);
            this.Controls.Add(this.TBCenterCoordinatesDecSolved);
            this.Controls.Add(this.TBCenterCoordinatesRASolved);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TBImageSizeY);
            this.Controls.Add(this.TBImageSizeX);
            this.Controls.Add(this.TBCenterCoordinatesDec);
            this.Controls.Add(this.TBCenterCoordinatesRA);
            this.Controls.Add(this.BTViewWithPS3);
            this.Controls.Add(this.BTPlateSolve);
            this.Controls.Add(this.TBImagePathName);
            this.Controls.Add(this.BTBrowseToImage);
            this.Name = "Astrometry";
            this.Text = "Astrometry";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Astrometry_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.NUDDownSample)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox TBImagePathName;
        private System.Windows.Forms.Button BTBrowseToImage;
        private System.Windows.Forms.Button BTPlateSolve;
        private System.Windows.Forms.Button BTViewWithPS3;
        private System.Windows.Forms.Button BTSaveFOV;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton RBJ2000;
        private System.Windows.Forms.RadioButton RBJNow;
        private System.Windows.Forms.TextBox TBCurAltAz;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button BTGetFromScope;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox TBDifference;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox TBImageSizeYSolved;
        private System.Windows.Forms.TextBox TBImageSizeXSolved;
        private System.Windows.Forms.TextBox TBCenterCoordinatesDecSolved;
        private System.Windows.Forms.TextBox TBCenterCoordinatesRASolved;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TBImageSizeY;
        private System.Windows.Forms.TextBox TBImageSizeX;
        private System.Windows.Forms.TextBox TBCenterCoordinatesDec;
        private System.Windows.Forms.TextBox TBCenterCoordinatesRA;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button BTHelp;
        private System.Windows.Forms.Button BTUpdateWCS;
        private System.Windows.Forms.Button BTSyncTelescope;
        private System.Windows.Forms.TextBox TBMatchTime;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox TBMatchedStars;
        private System.Windows.Forms.TextBox TBExtractedStars;
        private System.Windows.Forms.TextBox TBRotationAngle;
        private System.Windows.Forms.TextBox TBStatus;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TBImageScale;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown NUDDownSample;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox CBAllSky;
        private System.Windows.Forms.CheckBox CBUseDecimalDegs;
    }
}
