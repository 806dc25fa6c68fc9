/*
 * Three private string fields that nothing in the class reads or writes.
 */
using UnityEngine;

public class RankInfo
{
    private string userName;
    private string country_code;
    private string motoName;
}
