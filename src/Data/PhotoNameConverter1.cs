using System;
using System.Globalization;
using System.Windows.Data;
using RalriTor.Models;

namespace RalriTor.Data
{
    public class PhotoNameConverter1 : IValueConverter
    {
        /// <summary>
        /// Anything other than the two pupil models, including null, gets the default URL.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AsststdL studentL)
            {
                return GetPhotoUrl(studentL.Class, studentL.sLastName, studentL.sFirstName, studentL.sOtherName);
            }
            else if (value is AsststdA studentA)
            {
                return GetPhotoUrl(studentA.Class, studentA.sLastName, studentA.sFirstName, studentA.sOtherName);
            }
            return "http://localhost/2024_photos/DefaultPhoto.jpg";  // Default placeholder image URL
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The class and the full name are escaped separately, so each stays a single URL segment.
        /// For example, a '/' in the class becomes %2F. An empty class maps to UnknownClass, but a
        /// whitespace-only class is escaped as it is, unlike in the local converter.
        /// </summary>
        private string GetPhotoUrl(string className, string lastName, string firstName, string otherName)
        {
            // Escape class name and ensure proper URL formatting
            string classFolder = string.IsNullOrEmpty(className) ? "UnknownClass" : Uri.EscapeDataString(className);

            // Use placeholders when last name or first name is null
            string last = lastName ?? "UnknownLastName";
            // Only null gets a placeholder. An empty first name with an other name gives "Last
            // Other", and Trim leaves the inner double space.
            string first = firstName ?? "UnknownFirstName";
            string other = string.IsNullOrEmpty(otherName) ? "" : " " + otherName;

            // Build the full name
            string fullName = $"{last} {first}{other}".Trim();  // Remove leading/trailing spaces
            // Spaces become %20: "Last First Other" gives Last%20First%20Other.
            string escapedFullName = Uri.EscapeDataString(fullName);  // Escape spaces in full name

            // Construct the URLs with the escaped full name
            string photoUrl = $"http://localhost/2024_photos/{classFolder}/{escapedFullName}.jpg";  // Use escapedFullName
            string photoUrlPng = $"http://localhost/2024_photos/{classFolder}/{escapedFullName}.png";  // Use escapedFullName for PNG
            // Ask the web server whether the file exists and return the URL, else return the .jpg URL
            if (PhotoNameConverter.FileExistsAsync(photoUrl).Result)
            {
                return photoUrl;  // Return URL for .jpg if exists
            }
            else if (PhotoNameConverter.FileExistsAsync(photoUrlPng).Result)
            {
                return photoUrlPng;  // Return URL for .png if exists
            }
            else
            {
                return photoUrl;  // Return the generated URL even if it doesn't exist
            }
        }
    }
}
