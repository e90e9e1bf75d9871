// Stand-in for the InAppReviews package (not served): the app's one file that imports it calls nothing in it.
namespace InAppReviews
{
    public static class InAppReview
    {
    }
}
