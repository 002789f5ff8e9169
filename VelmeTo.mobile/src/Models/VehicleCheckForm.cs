/*
 * Holds the input for a vehicle check. Registration, site and mileage are required, with their own
 * error messages; comments are optional. It also holds the selected fuel level, a list of question
 * and answer pairs, and a data URL and raw bytes for each of five photo positions. QA pairs a
 * question's id and text with the option chosen for it.
 */
using VelmeTo.shared.Models;
using MudBlazor;
using System.ComponentModel.DataAnnotations;

namespace VelmeTo.mobile.Models
{
    public class VehicleCheckForm
    {
        [Required(ErrorMessage = "Reg No is required")]
        public string? regno { get; set; }
        [Required(ErrorMessage = "Site / Location is required")]
        public string? sitelocation { get; set; }
        [Required(ErrorMessage = "Mileage is required")]
        public int? mileage { get; set; }

        public string? comments { get; set; }

        /// <summary>
        /// Holds the selected chip's value, the boxed int fuel level, not the chip component.
        /// </summary>
        public object? fuelSelected { get; set; }

        public List<QA> Questions { get; set; } = new List<QA>();

        /// <summary>
        /// These are public fields, not properties. Each URL starts empty, while each byte array
        /// stays null until a photo is read.
        /// </summary>
        public string? ImgUrlFront = "";
        public byte[] BuffersFront;       
        public string? ImgUrlBack = "";
        public byte[] BuffersBack;
        public string? ImgUrlDriver = "";
        public byte[] BuffersDriver;
        public string? ImgUrlPassenger = "";
        public byte[] BuffersPassenger;
        public string? ImgUrlDashboard = "";
        public byte[] BuffersDashboard;



    }

    public class QA
    {
        public int Id { get; set; }
        public string Question { get; set; } = "";
        public string SelectedOption { get; set; } = "";
    }
}
