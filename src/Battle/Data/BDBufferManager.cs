/*
 * Keeps the buffers attached to one model, grouped by BufferType, and counts how many are buffs
 * and how many are debuffs. AddBuffer and RemoveBuffer are the entry points: they call the
 * buffer's OnAwake or OnDestroy hook and adjust the counts, while the private helpers maintain the
 * dictionary. The bulk removals first take a copy of the buffers and then call RemoveBuffer on
 * each one, so the stored lists are not changed while they are being walked. GetBuffers returns
 * the stored list itself, and the other queries return copies.
 */
using System.Collections.Generic;

namespace Battle.Data {
	public class BDBufferManager {
		private BDModelObj _baseModelObj;

		/// <summary>
		/// A type key is added with that type's first buffer and dropped once its list empties, so
		/// these helpers never leave an empty list under a key.
		/// </summary>
		private Dictionary<BufferType, List<BDBaseBuffer>> _bufferDatas;

		/// <summary>
		/// Changes only in AddBuffer and in a RemoveBuffer call that actually found the buffer.
		/// </summary>
		public int BuffCount {
			get;
			private set;
		}

		/// <summary>
		/// Counts every buffer whose BufKind is anything other than Buff.
		/// </summary>
		public int DebuffCount {
			get;
			private set;
		}

		public BDBufferManager(BDModelObj baseModelObj) {
			_baseModelObj = baseModelObj;

			_bufferDatas = new Dictionary<BufferType, List<BDBaseBuffer>>();

			BuffCount = 0;
			DebuffCount = 0;
		}

		/// <summary>
		/// No duplicate check: adding the same buffer twice stores it twice.
		/// </summary>
		private void AddBufferForType(BDBaseBuffer buffer) {
			BufferType type = buffer.Type;

			if (_bufferDatas.ContainsKey(type)) {
				_bufferDatas[type].Add(buffer);
			} else {
				_bufferDatas.Add(type, new List<BDBaseBuffer>() {
					buffer
				});
			}
		}

		/// <summary>
		/// Returns false and logs a warning when the type key or the buffer is absent; List.Remove
		/// takes out only the first matching entry.
		/// </summary>
		private bool RemoveBufferForType(BDBaseBuffer buffer) {
			BufferType type = buffer.Type;

			if (_bufferDatas.ContainsKey(type) && _bufferDatas[type].Contains(buffer)) {
				_bufferDatas[type].Remove(buffer);

				if (_bufferDatas[type].Count <= 0) {
					_bufferDatas.Remove(type);
				}

				return true;
			} else {
				DebugEx.LogWarning("刪除時BufferData內找不到對應的buffer : ", buffer.Name);

				return false;
			}

		}

		/// <summary>
		/// Hands out the stored list itself, so changes made by the caller alter this manager;
		/// returns null, not an empty list, when no buffer of that type exists.
		/// </summary>
		public List<BDBaseBuffer> GetBuffers(BufferType type) {
			if (_bufferDatas.ContainsKey(type)) {
				return _bufferDatas[type];
			}

			return null;
		}

		/// <summary>
		/// Returns a copy, or an empty list, so the caller can remove buffers while iterating over
		/// it.
		/// </summary>
		public List<BDBaseBuffer> GetNewBuffers(BufferType type) {
			if (_bufferDatas.ContainsKey(type)) {
				return new List<BDBaseBuffer>(_bufferDatas[type]);
			}

			return new List<BDBaseBuffer>();
		}

		/// <summary>
		/// Flattened copy of every stored buffer, in the dictionary's enumeration order.
		/// </summary>
		public List<BDBaseBuffer> GetAllBuffers() {

			var result = new List<BDBaseBuffer>();

			foreach (var pairs in _bufferDatas) {
				result.AddRange(pairs.Value);
			}

			return result;
		}

		/// <summary>加入Buffer</summary>
		public void AddBuffer(BDBaseBuffer buffer) {
			// Buffers of type BufferType.場地效果 are ignored: they are not awakened, stored or
			// counted.
			if (buffer.Type == BufferType.場地效果) { return; }

			buffer.OnAwake();

			AddBufferForType(buffer);

			if (buffer.BufKind == BufferKind.Buff) {
				BuffCount++;
			}
			else {
				DebuffCount++;
			}
		}

		/// <summary>移除Buffer</summary>
		public void RemoveBuffer(BDBaseBuffer buffer) {
			// OnDestroy and the count change happen only if the buffer was stored, so removing the
			// same buffer twice does not decrement twice.
			if (RemoveBufferForType(buffer)) {

				buffer.OnDestroy();

				if (buffer.BufKind == BufferKind.Buff) {
					BuffCount--;
				} else {
					DebuffCount--;
				}

			}
		}

		/// <summary>依照類型移除Buffer</summary>
		public void RemoveAllBufferByType(BufferType type) {
			// Iterates a copy because RemoveBuffer shrinks the stored list and may delete its key.
			foreach (var buffer in GetNewBuffers(type)) {
				RemoveBuffer(buffer);
			}
		}

		public void RemoveAllBuffer() {
			var list = GetAllBuffers();
			for (int i = 0; i < list.Count; i++) {
				RemoveBuffer(list[i]);
			}
		}

        /// <summary>
        /// 依照類別隨機移除數量的Buffer
        /// </summary>
        public void RemoveBuffers(BufferKind kind, int num) {
            // Walks the snapshot in order and removes matching buffers until num are gone. For
            // example, with num 2 and kinds [Buff, Debuff, Buff, Buff], indexes 0 and 2 are
            // removed. The check runs after each removal, so num <= 0 still removes the first
            // match.
            int count = 0;

            var list = GetAllBuffers();
            for (int i = 0; i < list.Count; i++) {
                if (list[i].BufKind == kind) {
                    RemoveBuffer(list[i]);
                    count++;

                    if (count >= num) {
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Builds a numbered list of every buffer's Describe text under a rich-text colored header.
        /// </summary>
        public string GetAllBufferLog() {
			string log = "<color=#99FFFF>身上Buffer : </color>\n";
			int index = 1;
			foreach (var pairs in _bufferDatas) {
				foreach (var buffer in pairs.Value) {
					log += string.Format("{0}. {1}\n\n", index, buffer.Describe);
					index++;
				}
			}
			return log;
		}

	}
}
