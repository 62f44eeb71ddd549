using RalriTor.Models;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace RalriTor.Data
{
    // Purpose: Retrieves the local photo path for a student.
    public class PhotoNameConverterLocal : IValueConverter
    {
        // Define the base directory where your photos are stored
        private const string BasePhotoPath = "Photos/2024_photos";  // Set the directory to the base folder

        /// <summary>
        /// Only the two pupil models are looked up. Any other value, including null, gets the
        /// default photo.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AsststdL studentL)
            {
                return GetPhotoPath(studentL.Class, studentL.sLastName, studentL.sFirstName, studentL.sOtherName);
            }
            else if (value is AsststdA studentA)
            {
                return GetPhotoPath(studentA.Class, studentA.sLastName, studentA.sFirstName, studentA.sOtherName);
            }
            // This fallback is a relative path, while GetPhotoPath returns an absolute one.
            return Path.Combine(BasePhotoPath, "DefaultPhoto.jpg");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Tries &lt;class&gt;/&lt;name&gt;.jpg, then .png, under BasePhotoPath, which resolves
        /// against the current directory. For example, class S2 with names Last, First, Other gives
        /// Photos/2024_photos/S2/Last First Other.jpg. When both files exist, the .jpg wins.
        /// </summary>
        private string GetPhotoPath(string className, string lastName, string firstName, string otherName)
        {
            // Fall back to a placeholder folder name when the class is missing
            string classFolder = string.IsNullOrWhiteSpace(className) ? "UnknownClass" : className;

            // Create the student's name with lastName first, followed by firstName and otherName
            string fullName = $"{lastName} {firstName}".Trim();
            // A null last name becomes empty in the interpolation, and Trim drops the leading
            // space, leaving just the first name. Whitespace-only other names are skipped.
            if (!string.IsNullOrWhiteSpace(otherName))
            {
                fullName += $" {otherName}";  // Append otherName only if it's not empty
            }

            // Construct the full path for the photo in the class folder
            string classPhotoPath = Path.Combine(BasePhotoPath, classFolder);

            // Check if the photo exists in the folder with the given name (with .jpg extension)
            string photoPath = Path.Combine(classPhotoPath, fullName + ".jpg");

            // If the photo doesn't exist, check for a .png file
            if (!File.Exists(photoPath))
            {
                // The .png path is kept even when it is missing; the check below then falls
                // through to the default.
                photoPath = Path.Combine(classPhotoPath, fullName + ".png");
            }

            // If the photo exists (either .jpg or .png), return the full file path
            if (File.Exists(photoPath))
            {
                // Made absolute so the result does not depend on how the binding target resolves
                // relative paths.
                return Path.GetFullPath(photoPath);  // Return the full path
            }
            else
            {
                // If the photo doesn't exist, return the path to the default photo
                return Path.GetFullPath(Path.Combine(BasePhotoPath, "DefaultPhoto.jpg"));  // Default placeholder image
            }
        }
    }
}
