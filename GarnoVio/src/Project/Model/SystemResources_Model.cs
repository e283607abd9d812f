/*
 * Describes a machine's resources: operating system name and version, CPU, total RAM, RAM
 * frequency, a list of disk entries and a Reset flag, each exposed through a property over a
 * private field with no logic of its own.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
	public class SystemResources_Model
	{
		private string SO_;

		private string SOVersion_;

		private string CPU_;

		private string totalRamMemory_;

		private int RamFrecuency_;

		/// <summary>
		/// Starts empty rather than null, so disks can be added to a new object without creating
		/// the list first.
		/// </summary>
		private List<SystemDisk_Model> diskInfo_ = new List<SystemDisk_Model>();

		private bool Reset_;

		public string SO
		{
			get
			{
				return SO_;
			}
			set
			{
				SO_ = value;
			}
		}

		public string SOVersion
		{
			get
			{
				return SOVersion_;
			}
			set
			{
				SOVersion_ = value;
			}
		}

		public string CPU
		{
			get
			{
				return CPU_;
			}
			set
			{
				CPU_ = value;
			}
		}

		public string totalRamMemory
		{
			get
			{
				return totalRamMemory_;
			}
			set
			{
				totalRamMemory_ = value;
			}
		}

		public int RamFrecuency
		{
			get
			{
				return RamFrecuency_;
			}
			set
			{
				RamFrecuency_ = value;
			}
		}

		public List<SystemDisk_Model> diskInfo
		{
			get
			{
				return diskInfo_;
			}
			set
			{
				diskInfo_ = value;
			}
		}

		public bool Reset
		{
			get
			{
				return Reset_;
			}
			set
			{
				Reset_ = value;
			}
		}
	}
}
