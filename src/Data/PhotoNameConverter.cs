using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Data;
using RalriTor.Models;

namespace RalriTor.Data
{
    public class PhotoNameConverter : IValueConverter
    {
        // Base URL for your photos
        private const string BasePhotoUrl = "http://localhost/2024_photos";

        /// <summary>
        /// Only a whole AsststdL or AsststdA record is mapped; any other value, including null,
        /// gets the default photo URL.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Handle AsststdL
            if (value is AsststdL asststdL)
            {
                return GetPhotoUrl(asststdL.Class, asststdL.sLastName, asststdL.sFirstName, asststdL.sOtherName);
            }
            // Handle AsststdA
            else if (value is AsststdA asststdA)
            {
                return GetPhotoUrl(asststdA.Class, asststdA.sLastName, asststdA.sFirstName, asststdA.sOtherName);
            }

            // Default photo if the type is neither AsststdL nor AsststdA
            return $"{BasePhotoUrl}/DefaultPhoto.jpg";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way; a two-way binding that writes back through it will throw.
            throw new NotSupportedException();
        }

        // Method to construct the photo URL
        private string GetPhotoUrl(string className, string lastName, string firstName, string otherName)
        {
            // Handle null or empty class
            string folderName = string.IsNullOrEmpty(className) ? "UnknownClass" : Uri.EscapeDataString(className);

            // The joined name is URL-encoded once below, to prevent issues with special characters
            string lastNamePart = lastName ?? "UnknownLastName"; // Default to "UnknownLastName" if null
            string firstNamePart = firstName ?? "UnknownFirstName"; // Default to "UnknownFirstName" if null
            // The leading space joins the other name as a third word only when one is present, so
            // no trailing space is left.
            string otherNamePart = string.IsNullOrEmpty(otherName) ? "" : " " + otherName;

            // For example, "Ade", "Bola" and no other name give "Ade%20Bola".
            string FileNamePart = Uri.EscapeDataString((lastNamePart + " " + firstNamePart + otherNamePart).Trim());

            // Construct the full URL
            string fileUrlJPG = $"{BasePhotoUrl}/{folderName}/{FileNamePart}.jpg";
            string fileUrlPNG = $"{BasePhotoUrl}/{folderName}/{FileNamePart}.png";

            // Check if the JPG file exists
            if (FileExistsAsync(fileUrlJPG).Result) // Non-async version: .Result
            {
                return fileUrlJPG;
            }
            else
            {
                // If the JPG file doesn't exist, fallback to the PNG file
                return fileUrlPNG;
            }
        }

        // Check if the file exists at the given URL
        internal static async Task<bool> FileExistsAsync(string fileUrl)
        {
            // Any exception counts as missing, so the PNG URL is returned instead of failing the
            // binding.
            try
            {
                using (var client = new HttpClient())
                {
                    // ConfigureAwait(false) lets the request finish off the calling thread, since
                    // the caller blocks on .Result.
                    var response = await client.GetAsync(fileUrl).ConfigureAwait(false);

                    // Return true if the response status code is OK (200)
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                // In case of any error (e.g., network issues), return false
                return false;
            }
        }
    }
}
