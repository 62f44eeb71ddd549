/*
 * A settable holder for three text fields, a WPF UIElement for content and a background image path
 * string, with no logic.
 */
using System.Windows;

namespace RalriTor.Models
{
    public class CarouselItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Footer { get; set; }
        public UIElement Content { get; set; }
        public string BackgroundImagePath { get; set; }
    }
}
