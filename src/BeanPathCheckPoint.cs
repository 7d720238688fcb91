/// <summary>
/// Holds a list of path column-and-row entries and a free flag.
/// </summary>
class BeanPathCheckPoint : NSObject {

    public NSMutableArray pathColAndRows;
    public bool isFree;

    public BeanPathCheckPoint () {
    }
}
