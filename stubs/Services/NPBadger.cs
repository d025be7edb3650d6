// Stand-in for the app-icon badge plug-in: the scripts only name its namespace in a using directive.
namespace NPBadger
{
}
