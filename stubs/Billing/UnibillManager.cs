// Stand-in for the billing service (Unibill): it answers unpaid. A pack asked for is recorded and
// nothing is granted.
using System.Collections.Generic;

public class UnibillManager : Singleton<UnibillManager>
{
    public List<int> PacksAsked = new List<int>();

    public void BuyPack(int pack)
    {
        PacksAsked.Add(pack);
    }
}
