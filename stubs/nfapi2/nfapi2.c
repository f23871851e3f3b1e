/*
 * Stand-in for nfapi2.dll, the Windows network-driver API that routes a process's traffic through a
 * SOCKS5 node. No driver here: AddProxy and DelteProxy keep a table of pid -> node, and GetInfo reads
 * the bytes a process read or wrote from /proc/<pid>/io. Strings arrive as BSTRs (UTF-16).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define MAX_RULES 4096

struct rule { int pid; char ip[64]; int port; char user[64]; };

static struct rule rules[MAX_RULES];
static int count;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void narrow(const uint16_t *s, char *out, size_t size)
{
    size_t i = 0;
    for (; s && s[i] && i < size - 1; i++) out[i] = s[i] < 128 ? (char)s[i] : '?';
    out[i] = 0;
}

static int find(int pid)
{
    for (int i = 0; i < count; i++)
        if (rules[i].pid == pid) return i;
    return -1;
}

int AddProxy(int type, int pid, const uint16_t *ip, int port, const uint16_t *user, const uint16_t *pass, int mode)
{
    char path[32];
    snprintf(path, sizeof path, "/proc/%d", pid);
    if (access(path, F_OK) != 0) return 0;
    pthread_mutex_lock(&lock);
    int i = find(pid);
    if (i < 0 && count < MAX_RULES) i = count++;
    if (i >= 0) {
        rules[i].pid = pid;
        narrow(ip, rules[i].ip, sizeof rules[i].ip);
        rules[i].port = port;
        narrow(user, rules[i].user, sizeof rules[i].user);
        fprintf(stderr, "nfapi2: AddProxy type %d mode %d pid %d -> %s:%d/%s\n", type, mode, pid, rules[i].ip, port, rules[i].user);
    }
    pthread_mutex_unlock(&lock);
    return i >= 0;
}

int DelteProxy(int pid)
{
    pthread_mutex_lock(&lock);
    int i = find(pid);
    if (i >= 0) rules[i] = rules[--count];
    fprintf(stderr, "nfapi2: DelteProxy pid %d: %s\n", pid, i >= 0 ? "removed" : "none");
    pthread_mutex_unlock(&lock);
    return i >= 0;
}

/* type 1: bytes read (download), type 0: bytes written (upload); 0 when the process is gone */
long long GetInfo(int pid, int type)
{
    char path[32], key[32];
    long long value, result = 0;
    snprintf(path, sizeof path, "/proc/%d/io", pid);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    while (fscanf(f, "%31[^:]: %lld\n", key, &value) == 2)
        if (strcmp(key, type == 1 ? "rchar" : "wchar") == 0) result = value;
    fclose(f);
    return result;
}
