/*
 * Finds set differences between two object lists by inserting them into a DataTable whose content
 * column rejects duplicates. A comparison loads one list tagged "1" and then the other tagged "2",
 * so the surviving "2" rows are the second list's distinct entries missing from the first. Fill A
 * and B before calling Cmp_Add or Cmp_Del; Table keeps the last fill.
 */
using System;
using System.Data;
using System.Collections ;

namespace Diff
{
    public  class  ChangeTable
    {
        public DataTable Table;
        private DataSet  ds = new DataSet();
        private ArrayList A = new ArrayList();
        private ArrayList B= new ArrayList();     //待去重的
 
        public ChangeTable()
        {

  
           Table=  ds.Tables.Add("cmptb");
           Table.Columns.Add("content");
           // The uniqueness check follows the table's case sensitivity, which is off by default,
           // so entries that differ only in case collide.
           Table.Columns["content"].Unique = true;   //唯一性测试
           Table.Columns.Add("class");
           Table.Columns.Add("id");
           // Rows.Add below supplies only content and class, so this counter fills id.
           Table.Columns["id"].AutoIncrement = true;   //自动增量
        }
        //填充HB表  A + B  （B 为高亮部分）
    
        private void Tb_Fill_ADD()
        {
            Table.Clear();
            for (int i = 0; i < A.Count; i++)
            {
                try
                {
                    // A duplicate content value throws here, and the empty catch drops that row,
                    // which leaves the earlier copy and its class in place.
                    Table.Rows.Add(A[i], "1");
                }

                catch (Exception ex)
                {
                
                }

            }
            for (int i = 0; i < B.Count; i++)
            {
                try
                {

                    // For example, A {x,y} and B {y,z,z} leave only one z tagged "2".
                    Table.Rows.Add(B[i], "2");
                }
                catch (Exception ex)
                {
                  
                }

            }
        }
        //填充HB表  （B 为高亮部分）
       
        private void Tb_Fill_DEL()
        {
            Table.Clear();
            for (int i = 0; i < B.Count; i++)
            {
                try
                {
                    // Here the roles swap: B loads first, so the "2" rows are A's entries not
                    // found in B.
                    Table.Rows.Add(B[i], "1");
                }

                catch (Exception ex)
                {
                    
                }

            }
            for (int i = 0; i < A.Count; i++)
            {
                try
                {
                    Table.Rows.Add(A[i], "2");
                }
                catch (Exception ex)
                {
                    
                }

            }
        }


        //B中不在A里的部分
        public ArrayList Cmp_Add()
        {
            Tb_Fill_ADD();

            ArrayList result = new ArrayList();
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                // Content comes back as the table stores it, which is a string, not the original
                // object.
                if(  Table.Rows[i]["class"].ToString() == "2" ) result.Add(Table.Rows[i]["content"]);
     
            }

            return result;
        }

        //A中不在B里的部分
        public ArrayList Cmp_Del()
        {   
             Tb_Fill_DEL();

            ArrayList result = new ArrayList();
            for (int i = 0; i < Table.Rows.Count; i++)
            {

                if (Table.Rows[i]["class"].ToString() == "2") result.Add(Table.Rows[i]["content"]);

            }

             return result;
        }
        public void Clear_AB()
        {
            A.Clear();
            B.Clear();
        }
        public void Clear_B() { B.Clear(); }

       public void Add_A(object  content)
        {
            A.Add(content);
        }
       public void Add_B(object content)
       {
          B.Add(content); 
       }
    }
}
