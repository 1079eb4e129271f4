/*
 * Fetches the user's item stacks and indexes them by item_id. The callback delegates to
 * getUserItemStacks, which reads the items array and parses each entry as an ItemStack. In test
 * mode it returns an empty dictionary instead.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGetUserItemStacks : Message
    {
        public MessageGetUserItemStacks(
            Callback callback
            , CallbackErrorDialog callbackErrorDialog = null
            )
            : base(Command.GetUserItemStacks, callback, callbackErrorDialog) { }

        public Dictionary<int, ItemStack> ItemStacks { get; private set; }

        #region Override Methods
        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);

            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // items の値を辞書型で取得
            Dictionary<int, ItemStack> itemStacks;
            if (!MessageGetUserItemStacks.getUserItemStacks(data, out itemStacks))
            {
                return false;
            }

            // Set only on full success; otherwise ItemStacks keeps its previous value.
            this.ItemStacks = itemStacks;

            return true;
        }

        // アイテム一覧を取得
        private static bool getUserItemStacks(IDictionary data, out Dictionary<int, ItemStack> stacks)
        {
            stacks = null;

            if (!NetworkTest.IsTest)
            {
                List<object> stackSources;
                // items の値を取得
                if (!Message.GetData(data, "items", out stackSources))
                {
                    return false;
                }

                Dictionary<int, ItemStack> dic = new Dictionary<int, ItemStack>();

				// A null items array yields an empty dictionary.
				if( stackSources != null){
					foreach( object source in stackSources)
					{
						// An entry that is not a dictionary, or that fails to parse, fails the
						// whole call with stacks left null.
						IDictionary stackSource = source as IDictionary;
						if( stackSource == null)
						{
							DebugTool.LogWarning( "wrong stackSource");
							return false;
						}
						ItemStack stack;
						if( ! JsonHelper.FromJson<ItemStack>( stackSource, out stack))
						{
							return false;
						}
						// Keyed by item_id; a second stack with the same item_id makes Add throw
						// rather than return false.
						dic.Add(stack.item_id, stack);

					}
				}
                stacks = dic;

            }
            else
            {
                stacks = new Dictionary<int, ItemStack>();
            }

            return true;
        }
        #endregion
    }
}
