/*
 * Holds a long size alongside an ArrayList of files, created with capacity one.
 */
using System.Collections;
using System.Windows.Forms;

namespace DupliDelete
{
	class SizeData
	{
		public long size;
		public ArrayList file_list = new ArrayList(1);
	}
}
