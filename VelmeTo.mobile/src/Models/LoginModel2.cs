namespace VelmeTo.mobile.Models
{
    /// <summary>
    /// The Login form's bound fields, copied into the shared LoginModel when Login is pressed.
    /// </summary>
    public class LoginModel2
    {
        public string? email { get; set; }
        public string? password { get; set; }
    }
}
