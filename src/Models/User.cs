/*
 * Pairs an integer Id with Username and Password strings.
 */
namespace RalriTor.Models
{
    public class User
    {
        public int Id { get; set; }
        public string Username { get; set; } = null!;
        public string Password { get; set; } = null!;
    }
}
