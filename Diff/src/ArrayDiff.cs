/*
 * Compares two string arrays by exact entry in both directions: add_cmp lists Right's entries that
 * are absent from Left, and del_cmp lists Left's entries that are absent from Right. Each keeps
 * source order and joins its hits with semicolons. Both read the public Left and Right fields, so
 * those must be non-null before either call.
 */
using System;

namespace Diff
{
    public class ArrayDiff
    {
        public String[] Left;
        public String[] Right;
        //返回Right中与Left不重复部分
        public String add_cmp()
        {
            String result = "";
            String separator = "";
            bool flag = false ;
            // Array Equals compares references, so this branch is taken only when Left and Right
            // are the same array instance; two arrays with equal contents still go through the
            // loops.
            if (!Left.Equals(Right))
            {
                for (int i = 0; i < Right.Length; i++)
                {
                    for (int j = 0; j < Left.Length; j++)
                    {
                        // String == compares values ordinally, so "a" and "A" do not match.
                        if (Right[i] == Left[j])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // separator is empty before the first hit and ";" after it. For example,
                        // Right {a,b,c} with Left {b} gives "a;c". A repeated unmatched entry appears
                        // each time.
                        result = result + separator + Right[i];
                        separator = ";";
                    }
                    // Resetting here makes the next entry start unmatched; without it, every entry
                    // after the first match would be skipped.
                    flag = false;
                }
                return result;
            }
            else
                return "";
        }
        //返回Left中与Right不重复部分
        public String del_cmp()
        {
            String result = "";
            String separator = "";
            bool flag = false;
            if (!Left.Equals(Right))
            {
                for (int i = 0; i < Left.Length; i++)
                {
                    for (int j = 0; j < Right.Length; j++)
                    {
                        if (Left[i] == Right[j])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // This is the same join as add_cmp, mirrored: Left {a,b} with Right {b,c}
                        // gives "a".
                        result = result + separator + Left[i];
                        separator = ";";
                    }
                    flag = false;
                }
                return result;
            }
            else
                return "";
        }
    }
}
