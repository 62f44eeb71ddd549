/*
 * Copies image files the user picks into an UploadedPhotos folder beside the application and
 * reports each step in message boxes. The upload handler opens a multi-select dialog, creates the
 * folder when it is missing, then copies each chosen file in turn and checks that the copy exists.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace RalriTor.Pages
{
    public partial class Photos : Page
    {
        public Photos()
        {
            InitializeComponent();
        }

        private void ChooseImages_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UploadPhotos_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "Image files (*.jpg, *.jpeg, *.png) | *.jpg; *.jpeg; *.png"
            };

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the
            // handler with nothing done.
            if (openFileDialog.ShowDialog() == true)
            {
                // The folder is found from the application's base directory, not the current
                // working directory.
                string uploadPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UploadedPhotos");
                if (!Directory.Exists(uploadPath))
                {
                    Directory.CreateDirectory(uploadPath);
                    MessageBox.Show($"Created directory: {uploadPath}", "Directory Created", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                foreach (string filename in openFileDialog.FileNames)
                {
                    try
                    {
                        // Only the file name is kept, so two picked files with the same name from
                        // different folders map to one destination and the later copy replaces the
                        // earlier.
                        string destFile = Path.Combine(uploadPath, Path.GetFileName(filename));
                        File.Copy(filename, destFile, true); // Overwrite if exists
                        MessageBox.Show($"Uploaded {Path.GetFileName(filename)} successfully!", "Success", MessageBoxButton.OK, MessageBoxImage.Information);

                        // Verify the file exists
                        if (File.Exists(destFile))
                        {
                            MessageBox.Show($"Confirmed: {Path.GetFileName(filename)} exists at {destFile}.", "File Check", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show($"Error: {Path.GetFileName(filename)} was not found after upload.", "File Check", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is shown and the loop goes on with the remaining
                        // files.
                        MessageBox.Show($"Error uploading {Path.GetFileName(filename)}: {ex.Message}", "Upload Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }
    }
}
