int HOOK_Stub(void){return 0;}
