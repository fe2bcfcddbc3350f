/*
 * Holds a MainMono reference passed in through SetCom; Init forwards to __Init, which calls
 * __AddEvent, and RemoveAtAll forwards to __RemoveAtAll.
 */
using UnityEngine;

namespace proHappyBlockCut
{
    public class Example
    {
        MainMono Com;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }
        
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        void __Init()
        {
            __AddEvent();
        }

        private void __AddEvent()
        {

        }
        
        void __RemoveAtAll()
        {

        }
    }
}
